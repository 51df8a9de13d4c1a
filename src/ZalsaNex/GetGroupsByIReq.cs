/*
 * Asks for the groups of one institution, identified only by its key. Init sets the endpoints and
 * key and resets the status to NoStatus. GetXml writes the command id, status and key under the
 * command node. InitfromXmlInternal reads them back, or falls back to a Fail status when the
 * command does not match or reading throws.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    [Serializable]
    public class GetGroupsByIReq : BaseMessage<GetGroupsByIReq>
    {
        /// <summary>
        /// Institution key, written as text under X_PK. It defaults to 0 here, not -1 as in
        /// GetInstAttrReq.
        /// </summary>
        public Decimal institutionPk;
        public GetGroupsByIReq()
        {
            CommandId = DraneRenRemoteCmd.GetGroupsByIReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            institutionPk = 0;
        }

        /// <summary>
        /// A request carries no result yet, so the status is reset to NoStatus rather than taken
        /// from the caller.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            Decimal instPk)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            institutionPk = instPk;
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
                // The key is converted with ToString before it is added, unlike GetInstAttrReq,
                // which passes the Decimal itself.
                AddXmlElementLevel2(ref xml, ref commandNode, X_PK, institutionPk.ToString());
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
                if (CommandId == DraneRenRemoteCmd.GetGroupsByIReqCmd)
                {
                    int statusReturnVal = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusReturnVal;

                    institutionPk = GetXmlValueDecimal(abstracts, X_PK);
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
