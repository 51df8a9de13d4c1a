/*
 * Reports whether a UDP connection was established, together with an integer channel type, as XML
 * elements alongside the command id and the status. The constructor defaults to not established
 * and type 0, and Init fills every field and clears the status to NoStatus. GetXml writes the four
 * elements and returns null on failure. InitfromXmlInternal reads them back by the same names when
 * the command id is UdpConnectionEstabMsgCmd, and otherwise marks the message Fail.
 */
using System;
using System.Xml;

namespace ZalsaNex
{
    [Serializable]
    public class UdpConnectionEstabMsg : BaseMessage<UdpConnectionEstabMsg>
    {
        /// <summary>
        /// A boolean element; it defaults to false, so an instance sent without Init reports no
        /// connection.
        /// </summary>
        public bool _connectionEstablished;
        /// <summary>
        /// An integer copied through unchanged in both directions. This code gives no meaning to
        /// particular values.
        /// </summary>
        public int _udpChannelType;

        public UdpConnectionEstabMsg()
        {
            CommandId = DraneRenRemoteCmd.UdpConnectionEstabMsgCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            _connectionEstablished = false;
            _udpChannelType = 0;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, bool connectionEstablished, int udpChannelType)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            // Resets the status so an outgoing message never carries a result from an earlier
            // parse.
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
            _connectionEstablished = connectionEstablished;
            _udpChannelType = udpChannelType;
        }
        /// <summary>
        ///     Returns the serialized byte stream for the outgoing message
        /// </summary>
        /// <returns></returns>
        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        /// <summary>
        /// Returns null instead of throwing if any element cannot be added or the document cannot
        /// be converted.
        /// </summary>
        public override byte[] GetXml()
        {
            byte[] retval = null;
            XmlDocument messageInXml = null;
            XmlNode rootNode = null;
            try
            {
                CreateInitialXml(ref messageInXml, ref rootNode);
                AddXmlElementLevel2(ref messageInXml, ref rootNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref messageInXml, ref rootNode, X_STATUS, StatusResultId2Str());
                AddXmlElementLevel2(ref messageInXml, ref rootNode, X_UDP_CONNECTION_ESTAB, _connectionEstablished);
                AddXmlElementLevel2(ref messageInXml, ref rootNode, X_UDP_CHAN_TYPE, _udpChannelType);

                retval = XmlDocument2ByteArray(messageInXml);
            }
            catch
            {
                retval = null;
            }
            return retval;
        }

        protected override void InitfromXmlInternal(System.Xml.Linq.XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;
                if (CommandId == DraneRenRemoteCmd.UdpConnectionEstabMsgCmd)
                {
                    int status = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)status;
                    // If reading this element or the channel type throws, the catch applies Fail,
                    // but the status or flag already read keep their new values.
                    _connectionEstablished = GetXmlValueBool(abstracts, X_UDP_CONNECTION_ESTAB);
                    _udpChannelType = GetXmlValueInt(abstracts, X_UDP_CHAN_TYPE);
                }
                else
                {
                    // Resolves to the inherited three-argument Init, not the four-argument one
                    // declared above.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }

    }
}
