/*
 * Carries a camera control request (mode, protocol, camera name, network address, port and
 * credentials) alongside the source, destination and status fields it inherits. A sender fills it
 * through the constructor and Init, then GetXml writes each field as a child element after the
 * command id and status. InitfromXmlInternal reads the same tags back into the fields. Both
 * methods absorb errors: GetXml yields null, and parsing falls back to Unknown endpoints with a
 * Fail status.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.Xml.Schema;

namespace ZalsaNex
{
    /* We need to pass this information:

    Who are we and who do we want to talk to (source and destination above)
    What command are we trying to send?
    Are we just sending this out (CmdResult will be NoStatus) or is this a response
        for a command (result will be Success or Fail)
    If it is a response is there error information?
    What is the actual command data that we want to send.
     */

    [Serializable]
    public class SetCameraControlModeReq : BaseMessage<SetCameraControlModeReq>
    {
        public CameraControlMode _mode;
        public CameraControlProtocol _protocol;
        public string _cameraName;
        public string _ipAddress;
        public int _port;
        public string _username;
        public string _password;

        public SetCameraControlModeReq()
            : base()
        {
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            CommandId = DraneRenRemoteCmd.SetCameraControlModeReqCmd;
            // Defaults: mode is Pelco rather than an unknown value, and port is -1 until Init
            // supplies one.
            _mode = CameraControlMode.Pelco;
            _protocol = CameraControlProtocol.Unknown;
            _cameraName = "";
            _ipAddress = "";
            _port = -1;
            _username = "";
            _password = "";
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, 
            CameraControlMode mode, CameraControlProtocol protocol, string cameraName, string ipAddress, int port, string username, string password)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            _mode = mode;
            _protocol = protocol;
            _cameraName = cameraName;
            _ipAddress = ipAddress;
            // The port is stored as given with no range check, so -1 or 70000 passes straight
            // through to the XML.
            _port = port;
            _username = username;
            _password = password;
            // Init resets the status to NoStatus whatever it held before.
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        public override byte[] GetTransportByteStream()
        {
            return (GetByteStream(this));
        }

        public override byte[] GetXml()
        {
            byte[] xmlbytes = null;
            XmlDocument monitorParamXml = null;
            XmlNode monitorParamRoot = null;

            try
            {
                // must create the first two levels
                CreateInitialXml(ref monitorParamXml, ref monitorParamRoot);

                AddXmlElementLevel2(ref monitorParamXml, ref monitorParamRoot, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref monitorParamXml, ref monitorParamRoot, X_STATUS, StatusResultId2Str());

                // Mode and protocol go out as their integer values and port as its decimal string,
                // so the default -1 becomes "-1". X_TAG1, X_TAG2 and X_TAG3 carry mode, camera
                // name and protocol, and the reader below must use the same pairing.
                AddXmlElementLevel2(ref monitorParamXml, ref monitorParamRoot, X_TAG1, (int)_mode);
                AddXmlElementLevel2(ref monitorParamXml, ref monitorParamRoot, X_TAG2, _cameraName);
                AddXmlElementLevel2(ref monitorParamXml, ref monitorParamRoot, X_TAG3, (int)_protocol);
                AddXmlElementLevel2(ref monitorParamXml, ref monitorParamRoot, X_IPADDRESS, _ipAddress);
                AddXmlElementLevel2(ref monitorParamXml, ref monitorParamRoot, X_PORT, _port.ToString()); 
                AddXmlElementLevel2(ref monitorParamXml, ref monitorParamRoot, X_USERNAME, _username);
                AddXmlElementLevel2(ref monitorParamXml, ref monitorParamRoot, X_PASSWORD, _password);

                // finally convert it all to a byte array
                xmlbytes = XmlDocument2ByteArray(monitorParamXml);

            }
            catch
            {
                // Any failure while building or converting drops the partial document and returns
                // null, so callers must check for null.
                xmlbytes = null;
            }

            return xmlbytes;
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // CommandId is overwritten with cmd before the check, whichever branch follows.
                CommandId = cmd;
                if (CommandId == DraneRenRemoteCmd.SetCameraControlModeReqCmd)
                {
                    int s = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)s;


                    // Fields are assigned in order, so if a later read throws, for example on a
                    // non-numeric port, the fields read before it keep their new values. The catch
                    // below touches none of them directly. The integer casts to the enums also
                    // accept values outside their defined members.
                    _mode = (CameraControlMode)GetXmlValueInt(abstracts, X_TAG1);
                    _cameraName = GetXmlValueString(abstracts, X_TAG2);
                    _protocol = (CameraControlProtocol)GetXmlValueInt(abstracts, X_TAG3);
                    _ipAddress = GetXmlValueString(abstracts, X_IPADDRESS);
                    _port = GetXmlValueInt(abstracts, X_PORT);
                    _username = GetXmlValueString(abstracts, X_USERNAME);
                    _password = GetXmlValueString(abstracts, X_PASSWORD);
                }
                else
                {
                    // A command id other than SetCameraControlModeReqCmd leaves the payload at its
                    // previous values and calls the three-argument Init with Unknown endpoints and
                    // Fail.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail); ;
                }
            }
            catch
            {
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail); ;
            }

        }
    }

}
