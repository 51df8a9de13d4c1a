/*
 * Builds, serialises and parses the reply to a UDP connection request. It carries a result status,
 * public and private address/port pairs, a channel type and a connection type. The flow matches
 * the request message: Init fills the fields, GetXml writes them as level-2 XML elements, and
 * InitfromXmlInternal reads the same keys back. Both key lists must therefore stay in step. Unlike
 * the request, it has no server, two-way, conference or STUN fields.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    [Serializable()]
    public class UdpConnectionResp : BaseMessage<UdpConnectionResp>
    {
        public string _publicIp;
        public int _publicPort;
        public string _privateIp;
        public int _privatePort;
        public int _udpChannelType;
        public UdpConnectionType _connectionType;

        /// <summary>
        /// StatusResultId keeps the base class value here; it is set only through Init or by
        /// parsing.
        /// </summary>
        public UdpConnectionResp()
        {
            CommandId = DraneRenRemoteCmd.UdpConnectionRespCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            _publicIp = "";
            _publicPort = 0;
            _privateIp = "";
            _privatePort = 0;
            _udpChannelType = 0;
            _connectionType = UdpConnectionType.P2P;
        }

        /// <summary>
        /// Unlike the request's Init, the caller supplies the status explicitly. The connection
        /// type defaults to P2P.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            DraneRenRemoteCmdResult statusResultId, string publicIp, int publicPort, string privateIp, int privatePort,
            int udpChannelType, UdpConnectionType connectionType = UdpConnectionType.P2P)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            StatusResultId = statusResultId;
            _publicIp = publicIp;
            _publicPort = publicPort;
            _privateIp = privateIp;
            _privatePort = privatePort;
            _udpChannelType = udpChannelType;
            _connectionType = connectionType;
        }

        public override Byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        /// <summary>
        /// Uses the same numeric encoding as the request: the enum's integer value as text, read
        /// back with GetXmlValueInt and a cast.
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
            // A failure anywhere while building the document returns null, never a partial array.
            try
            {
                CreateInitialXml(ref baseDocument, ref rootNode);
                AddXmlElementLevel2(ref baseDocument, ref rootNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref baseDocument, ref rootNode, X_STATUS, StatusResultId2Str());
                AddXmlElementLevel2(ref baseDocument, ref rootNode, X_PUBLICIP, _publicIp);
                AddXmlElementLevel2(ref baseDocument, ref rootNode, X_PUBLICPORT, _publicPort);
                AddXmlElementLevel2(ref baseDocument, ref rootNode, X_PRIVATEIP, _privateIp);
                AddXmlElementLevel2(ref baseDocument, ref rootNode, X_PRIVATEPORT, _privatePort);
                AddXmlElementLevel2(ref baseDocument, ref rootNode, X_UDP_CHAN_TYPE, _udpChannelType);
                // The element order here only needs to produce the same keys the reader looks up,
                // since values are fetched by key.
                AddXmlElementLevel2(ref baseDocument, ref rootNode, X_CONNECTIONTYPE, UdpConnectionType2Str(_connectionType));                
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
                CommandId = cmd;
                // Only UdpConnectionRespCmd is decoded; every other command falls through to the
                // Fail branch.
                if (CommandId == DraneRenRemoteCmd.UdpConnectionRespCmd)
                {
                    int statusResult = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusResult;

                    // No null fallback is applied to the IP strings, so they hold whatever
                    // GetXmlValueString returns.
                    _publicIp = GetXmlValueString(abstracts, X_PUBLICIP);
                    _publicPort = GetXmlValueInt(abstracts, X_PUBLICPORT);
                    _privateIp = GetXmlValueString(abstracts, X_PRIVATEIP);
                    _privatePort = GetXmlValueInt(abstracts, X_PRIVATEPORT);
                    _udpChannelType = GetXmlValueInt(abstracts, X_UDP_CHAN_TYPE);
                    // This is an unchecked cast, so an out-of-range number is kept as an undefined
                    // UdpConnectionType value.
                    _connectionType = (UdpConnectionType)GetXmlValueInt(abstracts, X_CONNECTIONTYPE);
                }
                else
                {
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // An exception from any reader ends in the same Fail state with Unknown endpoints
                // as a wrong command id.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    };
}
