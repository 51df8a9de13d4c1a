/*
 * Builds, serialises and parses the request that asks for a UDP channel between two endpoints. The
 * payload holds public and private address/port pairs, a channel type, a server address and port,
 * a connection type, a conference id and a STUN bypass flag. A caller fills the message through
 * Init, and GetXml then writes every field as a level-2 XML element. GetTransportByteStream hands
 * the whole object to the base class's GetByteStream. On receipt, InitfromXmlInternal reads the
 * same element keys back into the public fields, so the keys written and the keys read must stay
 * in step.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    [Serializable()]
    public class UdpConnectionReq : BaseMessage<UdpConnectionReq>
    {
        /// <summary>
        /// These public fields are the message payload. GetXml and InitfromXmlInternal use them
        /// directly, so renaming or retyping one affects both directions.
        /// </summary>
        public string _publicIp;
        public int _publicPort;
        public string _privateIp;
        public int _privatePort;
        public bool _twoWayCommunication;
        public int _udpChannelType;
        public string _serverUrl;
        public int _serverPort;
        public UdpConnectionType _connectionType;
        /// <summary>
        /// Kept as decimal on both sides: it is written as a decimal and read with
        /// GetXmlValueDecimal, with no int conversion.
        /// </summary>
        public decimal _conferenceId;
        public bool _bypassSTUNServer;

        /// <summary>
        /// The defaults give an empty, zero-port P2P message tagged with the request command.
        /// StatusResultId is not set here, so it keeps the base class value until Init or parsing
        /// assigns one.
        /// </summary>
        public UdpConnectionReq()
        {
            CommandId = DraneRenRemoteCmd.UdpConnectionReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            _publicIp = "";
            _publicPort = 0;
            _privateIp = "";
            _privatePort = 0;
            _twoWayCommunication = false;
            _udpChannelType = 0;
            _serverUrl = "";
            _serverPort = 0;
            _connectionType = UdpConnectionType.P2P;
            _conferenceId = 0;
            _bypassSTUNServer = false;
        }

        /// <summary>
        /// Fills every payload field in one call. The trailing server, connection type, conference
        /// and bypass parameters default to the same values the constructor uses. Status is always
        /// forced to NoStatus for this request.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            string publicIp, int publicPort, string privateIp, int privatePort, bool twoWayCommunication, int udpChannelType,
            string serverUrl = "", int serverPort = 0, UdpConnectionType connectionType = UdpConnectionType.P2P, decimal conferenceId = 0, bool bypassSTUNServer = false)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            _publicIp = publicIp;
            _publicPort = publicPort;
            _privateIp = privateIp;
            _privatePort = privatePort;
            _twoWayCommunication = twoWayCommunication;
            _udpChannelType = udpChannelType;
            _serverUrl = serverUrl;
            _serverPort = serverPort;
            _connectionType = connectionType;
            _conferenceId = conferenceId;
            _bypassSTUNServer = bypassSTUNServer;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        public override Byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        /// <summary>
        /// Writes the enum as its underlying integer in decimal text, so a member with value 2
        /// becomes "2". InitfromXmlInternal reads it back as an int and casts it, so both sides
        /// must keep using numbers, not member names.
        /// </summary>
        private string UdpConnectionType2Str(UdpConnectionType connType)
        {
            return (((int)connType).ToString());
        }

        public override Byte[] GetXml()
        {
            Byte[] transportStream = null;
            XmlDocument baseDocument = null;
            XmlNode rootNode = null;
            // Any exception while building the document makes the method return null instead of a
            // partial byte array, so callers must check for null before sending.
            try
            {
                CreateInitialXml(ref baseDocument, ref rootNode);
                AddXmlElementLevel2(ref baseDocument, ref rootNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref baseDocument, ref rootNode, X_STATUS, StatusResultId2Str());
                AddXmlElementLevel2(ref baseDocument, ref rootNode, X_PUBLICIP, _publicIp);
                AddXmlElementLevel2(ref baseDocument, ref rootNode, X_PUBLICPORT, _publicPort);
                AddXmlElementLevel2(ref baseDocument, ref rootNode, X_PRIVATEIP, _privateIp);
                AddXmlElementLevel2(ref baseDocument, ref rootNode, X_PRIVATEPORT, _privatePort);
                AddXmlElementLevel2(ref baseDocument, ref rootNode, X_TWO_WAY_COMM, _twoWayCommunication);
                AddXmlElementLevel2(ref baseDocument, ref rootNode, X_UDP_CHAN_TYPE, _udpChannelType);
                // The server address is written under the X_SERVERIP key even though the field is
                // named as a URL, and the reader uses the same key.
                AddXmlElementLevel2(ref baseDocument, ref rootNode, X_SERVERIP, _serverUrl);
                AddXmlElementLevel2(ref baseDocument, ref rootNode, X_SERVERPORT, _serverPort);
                AddXmlElementLevel2(ref baseDocument, ref rootNode, X_CONNECTIONTYPE, UdpConnectionType2Str(_connectionType));
                AddXmlElementLevel2(ref baseDocument, ref rootNode, X_CONFERENCEID, _conferenceId);
                AddXmlElementLevel2(ref baseDocument, ref rootNode, X_BYPASSSTUN, _bypassSTUNServer);
                transportStream = XmlDocument2ByteArray(baseDocument);
            }
            catch
            {
                transportStream = null;
            }
            return transportStream;
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // The command id comes from the caller's argument, not from the XML body. Only
                // UdpConnectionReqCmd is decoded as this message.
                CommandId = cmd;
                if (CommandId == DraneRenRemoteCmd.UdpConnectionReqCmd)
                {
                    int statusResult = GetXmlValueInt(abstracts, X_STATUS);
                    // Integers are cast straight to the enums with no range check, so an unknown
                    // number becomes an undefined enum value rather than an error.
                    StatusResultId = (DraneRenRemoteCmdResult)statusResult;

                    _publicIp = GetXmlValueString(abstracts, X_PUBLICIP);
                    _publicPort = GetXmlValueInt(abstracts, X_PUBLICPORT);
                    _privateIp = GetXmlValueString(abstracts, X_PRIVATEIP);
                    _privatePort = GetXmlValueInt(abstracts, X_PRIVATEPORT);
                    _twoWayCommunication = GetXmlValueBool(abstracts, X_TWO_WAY_COMM);
                    _udpChannelType = GetXmlValueInt(abstracts, X_UDP_CHAN_TYPE);
                    _serverUrl = GetXmlValueString(abstracts, X_SERVERIP);
                    // Only the server address gets a fallback, turning a null from the lookup into
                    // "" to match the constructor default. The two IP strings are stored exactly
                    // as returned.
                    _serverUrl = (_serverUrl != null) ? _serverUrl : "";
                    _serverPort = GetXmlValueInt(abstracts, X_SERVERPORT);
                    _connectionType = (UdpConnectionType)GetXmlValueInt(abstracts, X_CONNECTIONTYPE);
                    _conferenceId = GetXmlValueDecimal(abstracts, X_CONFERENCEID);
                    _bypassSTUNServer = GetXmlValueBool(abstracts, X_BYPASSSTUN);
                }
                else
                {
                    // Any other command id marks the message Fail with Unknown endpoints, through
                    // the three-argument Init overload.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // An exception from any of the value readers gets the same Fail handling as a
                // wrong command id.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    };
}
