/*
 * Asks for the group views of one group, identified only by its key. Init sets the endpoints and
 * the key and resets the status to NoStatus. GetXml writes the command id, the status and the key
 * under the command node. InitfromXmlInternal reads them back, or falls back to a Fail status when
 * the command does not match or reading throws.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    [Serializable]
    public class GetGroupViewsByGReq : BaseMessage<GetGroupViewsByGReq>
    {
        /// <summary>
        /// Key of the group whose views are requested; -1 until Init sets it.
        /// </summary>
        public Decimal GroupPk;
        public GetGroupViewsByGReq()
        {
            CommandId = DraneRenRemoteCmd.GetGroupViewsByGReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            GroupPk = -1;
        }

        /// <summary>
        /// A request carries no result yet, so the status is reset to NoStatus here rather than
        /// taken from the caller.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            Decimal grouppk)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            GroupPk = grouppk;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        #region Transport Methods
        public override Byte[] GetTransportByteStream()
        {
           return GetByteStream(this);
        }

        public override Byte[] GetXml()
        {
            Byte[] retBytes = null;
            XmlDocument xml = null;
            XmlNode commandNode = null;
            try
            {
                CreateInitialXml(ref xml, ref commandNode);
                AddXmlElementLevel2(ref xml, ref commandNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref xml, ref commandNode, X_STATUS, StatusResultId2Str());

                // The group key is the only payload, written under the X_PK tag that
                // InitfromXmlInternal reads.
                AddXmlElementLevel2(ref xml, ref commandNode, X_PK, GroupPk);

                retBytes = XmlDocument2ByteArray(xml);
            }
            catch
            {
                retBytes = null;
            }
            return retBytes;
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;

                // A different command id, or an exception while reading, leads to the
                // three-argument Init with Unknown endpoints and Fail.
                if (CommandId == DraneRenRemoteCmd.GetGroupViewsByGReqCmd)
                {
                    int statusReturnVal = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusReturnVal;

                    GroupPk = GetXmlValueDecimal(abstracts, X_PK);
                }
                else
                {
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown,
                        DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown,
                    DraneRenRemoteCmdResult.Fail);
            }
        }
        #endregion Transport Methods
    }
}
