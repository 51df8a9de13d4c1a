/*
 * Carries one decimal identifier, written to and read from the X_CONFERENCEID element, as a TURN
 * link request. GetXml writes only the command id and this identifier, with no status element, and
 * the parse reads only the identifier. Init replaces the identifier and nothing else, so the
 * endpoints and the status keep the values the constructor set.
 */
using System;
using System.Xml;

namespace ZalsaNex
{
    [Serializable]
    public class TURNLinkReq : BaseMessage<TURNLinkReq>
    {
        /// <summary>
        /// Starts at -1 from the constructor and is replaced by Init or by a parse.
        /// </summary>
        public decimal id;

        public TURNLinkReq()
        {
            CommandId = DraneRenRemoteCmd.TURNLinkReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
            id = new decimal(-1);
        }

        //used as part of the serialization
        public void Init(decimal identifier)
        {
            // Only the identifier changes; the endpoints and StatusResultId are not touched.
            id = identifier;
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
        /// Returns null instead of throwing if building the document fails.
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
                AddXmlElementLevel2(ref messageInXml, ref rootNode, X_CONFERENCEID, id);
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
                if (CommandId == DraneRenRemoteCmd.TURNLinkReqCmd)
                {
                    id = GetXmlValueDecimal(abstracts, X_CONFERENCEID);
                    // A received -1, which is also the constructor default, is replaced by 2. So
                    // an instance sent without calling Init arrives with id 2.
                    if (id == new decimal(-1))
                    {
                        id = new decimal(2);
                    }
                }
                else
                {
                    // This resolves to the inherited three-argument Init. The one-argument Init
                    // declared here only takes an identifier.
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
