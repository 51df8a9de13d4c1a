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
    public class SetEncounterConnectServerConfigReq : BaseMessage<SetEncounterConnectServerConfigReq>
    {
        /// <summary>
        /// The server address is stored as given, with no format check anywhere in this class.
        /// </summary>
        public string _serverIpUrl;
        public int _serverPort;

        public SetEncounterConnectServerConfigReq()
            : base()
        {
            CommandId = DraneRenRemoteCmd.SetEncounterConnectServerConfigReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            _serverIpUrl = "";
            // The port stays 0 until Init supplies one.
            _serverPort = 0;
        }

        /// <summary>
        /// Outgoing request, so the status is forced to NoStatus. Address and port are not
        /// validated.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, string serverIpUrl, int serverPort)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            _serverIpUrl = serverIpUrl;
            _serverPort = serverPort;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        public override byte[] GetTransportByteStream()
        {
            return (GetByteStream(this));
        }

        /// <summary>
        /// Any failure while building returns null instead of throwing, so callers must check for
        /// null.
        /// </summary>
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

                AddXmlElementLevel2(ref monitorParamXml, ref monitorParamRoot, X_SERVERIP, _serverIpUrl);
                // The port is written as an int and read back with GetXmlValueInt, so the two must
                // stay matched.
                AddXmlElementLevel2(ref monitorParamXml, ref monitorParamRoot, X_SERVERPORT, _serverPort);

                // finally convert it all to a byte array
                xmlbytes = XmlDocument2ByteArray(monitorParamXml);

            }
            catch
            {
                xmlbytes = null;
            }

            return xmlbytes;
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // CommandId keeps the received id even when it does not match.
                CommandId = cmd;
                if (CommandId == DraneRenRemoteCmd.SetEncounterConnectServerConfigReqCmd)
                {
                    int s = GetXmlValueInt(abstracts, X_STATUS);
                    // The status cast accepts any integer without a range check.
                    StatusResultId = (DraneRenRemoteCmdResult)s;

                    // Both fields must be readable. A failure in either one falls to the catch
                    // below.
                    _serverIpUrl = GetXmlValueString(abstracts, X_SERVERIP);
                    _serverPort = GetXmlValueInt(abstracts, X_SERVERPORT);
                }
                else
                {
                    // A wrong command id falls back to Unknown endpoints with a Fail result.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail); ;
                }
            }
            catch
            {
                // A missing or unreadable element gets the same Fail fallback rather than an
                // exception.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail); ;
            }

        }
    }
}
