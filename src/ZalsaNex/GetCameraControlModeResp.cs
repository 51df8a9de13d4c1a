/*
 * Builds and parses a reply describing how a camera is controlled: its mode, protocol, name,
 * network address, port and login. The constructor fills in defaults. Init sets every payload
 * field and resets the status to NoStatus. GetXml writes the command id, the status and the
 * payload as second-level XML elements. InitfromXmlInternal reads the same elements back when the
 * incoming command id matches. Mode and protocol travel as their integer enum values, so sender
 * and receiver must share the same enum numbering.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    [Serializable()]
    public class GetCameraControlModeResp : BaseMessage< GetCameraControlModeResp >
    {
        public CameraControlMode _mode;
        public CameraControlProtocol _protocol;
        public string _cameraName;
        public string _ipAddress;
        public int _port;
        public string _username;
        public string _password;


        #region Construction/Destructor/Init

        public GetCameraControlModeResp ()
        {
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            CommandId = DraneRenRemoteCmd.GetCameraControlModeRespCmd;

            _mode = CameraControlMode.Pelco;
            _protocol = CameraControlProtocol.Unknown;
            _cameraName = "";
            _ipAddress = "";
            // The port stays at -1 rather than 0 until Init or parsing assigns one.
            _port = -1;
            _username = "";
            _password = "";
        }

        public void Init (ApplicationEndpoint sourceEndpoint,
                            ApplicationEndpoint destinationEndpoint,
                            CameraControlMode mode,
                            CameraControlProtocol protocol,
                            string cameraName,
                            string ipAddress,
                            int port,
                            string username,
                            string password
                            )
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;

            _mode = mode;
            _protocol = protocol;
            _cameraName = cameraName;
            _ipAddress = ipAddress;
            _port = port;
            _username = username;
            _password = password;

            // Init takes no status argument, so a freshly initialised reply goes out with NoStatus
            // unless StatusResultId is set afterwards.
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        #endregion    // end Construction/Destructor/Init

        #region RemoteMessage methods

        public override Byte[] GetTransportByteStream ()
        {
            // Hands this instance to the base GetByteStream to produce the transport form.
            return (GetByteStream (this));
        }

        public override Byte[] GetXml ()
        {
            Byte[] buf = null;

            XmlDocument doc = null;
            XmlNode docNode = null;

            try
            {
                CreateInitialXml (ref doc, ref docNode);

                AddXmlElementLevel2 (ref doc, ref docNode, X_COMMAND_ID, CommandId2Str ());
                AddXmlElementLevel2 (ref doc, ref docNode, X_STATUS, StatusResultId2Str ());

                // The generic tag slots carry part of the payload: TAG1 holds the mode as an int,
                // TAG2 the camera name and TAG3 the protocol as an int. InitfromXmlInternal reads
                // them back with the same mapping.
                AddXmlElementLevel2 (ref doc, ref docNode, X_TAG1, (int) _mode);
                AddXmlElementLevel2 (ref doc, ref docNode, X_TAG2, _cameraName);
                AddXmlElementLevel2 (ref doc, ref docNode, X_TAG3, (int) _protocol);

                AddXmlElementLevel2 (ref doc, ref docNode, X_IPADDRESS, _ipAddress);
                // The port is written as text, so the constructor default goes out as "-1".
                AddXmlElementLevel2 (ref doc, ref docNode, X_PORT, _port.ToString ());
                AddXmlElementLevel2 (ref doc, ref docNode, X_USERNAME, _username);
                AddXmlElementLevel2 (ref doc, ref docNode, X_PASSWORD, _password);

                buf = XmlDocument2ByteArray (doc);
            }
            catch
            {
                // Any failure while building the document yields null rather than a partial
                // buffer, so callers must check for null.
                buf = null;
            }

            return (buf);
        }

        protected override void InitfromXmlInternal (XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;

                // Only a matching command id fills the payload; any other id falls through to the
                // Init overload with a Fail result.
                if (CommandId == DraneRenRemoteCmd.GetCameraControlModeRespCmd)
                {
                    // The status arrives as its integer value and is cast straight to the result
                    // enum.
                    Int32 tempshort = GetXmlValueInt (abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult) tempshort;

                    _mode = (CameraControlMode) GetXmlValueInt (abstracts, X_TAG1);
                    _cameraName = GetXmlValueString (abstracts, X_TAG2);
                    _protocol = (CameraControlProtocol) GetXmlValueInt (abstracts, X_TAG3);
                    _ipAddress = GetXmlValueString (abstracts, X_IPADDRESS);
                    _port = GetXmlValueInt (abstracts, X_PORT);
                    _username = GetXmlValueString (abstracts, X_USERNAME);
                    _password = GetXmlValueString (abstracts, X_PASSWORD);
                }
                else
                {
                    Init (ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // Any exception while reading the elements lands here and marks the message Fail
                // instead of propagating.
                Init (ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
        #endregion      // end RemoteMessage methods

    }
}
