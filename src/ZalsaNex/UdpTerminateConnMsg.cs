/*
 * Builds, serialises and parses the message that ends a UDP channel, identified only by its
 * channel type number. Init sets the endpoints and the channel type and marks the status NoStatus.
 * GetXml writes the command id, status and channel type, and InitfromXmlInternal reads the status
 * and channel type back by the same keys.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    [Serializable()]
    public class UdpTerminateConnMsg : BaseMessage<UdpTerminateConnMsg>
    {
        public int _udpChannelType;

        public UdpTerminateConnMsg()
        {
            CommandId = DraneRenRemoteCmd.UdpTerminateConnMsgCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            _udpChannelType = 0;
        }

        /// <summary>
        /// Status is fixed to NoStatus, and only the channel type travels as payload.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            int udpChannelType)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            _udpChannelType = udpChannelType;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        public override Byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        public override Byte[] GetXml()
        {
            Byte[] transportStream = null;
            XmlDocument baseDocument = null;
            XmlNode rootNode = null;
            // Any exception while building the XML makes the method return null, so callers must
            // check the result before sending.
            try
            {
                CreateInitialXml(ref baseDocument, ref rootNode);
                AddXmlElementLevel2(ref baseDocument, ref rootNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref baseDocument, ref rootNode, X_STATUS, StatusResultId2Str());
                AddXmlElementLevel2(ref baseDocument, ref rootNode, X_UDP_CHAN_TYPE, _udpChannelType);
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
                // The body is decoded only when the command matches UdpTerminateConnMsgCmd. Any
                // other command, or any exception while reading, leaves the message marked Fail
                // with Unknown endpoints.
                if (CommandId == DraneRenRemoteCmd.UdpTerminateConnMsgCmd)
                {
                    int statusResult = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusResult;
                    _udpChannelType = GetXmlValueInt(abstracts, X_UDP_CHAN_TYPE);
                }
                else
                {
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    };
}
