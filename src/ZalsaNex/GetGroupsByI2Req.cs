/*
 * Asks for the groups of an institution, carrying the institution's name and key and a user key.
 * Init fills these and resets the status to NoStatus. GetXml writes them as strings under the
 * command node. InitfromXmlInternal reads them back, or falls back to a Fail status when the
 * command does not match or reading throws.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    [Serializable]
    public class GetGroupsByI2Req : BaseMessage<GetGroupsByI2Req>
    {
        /// <summary>
        /// Name and key of the institution whose groups are requested. The key goes on the wire
        /// under the generic X_PK tag.
        /// </summary>
        public String institutionName;
        public Decimal institutionPk;
        /// <summary>
        /// User key sent under X_USER.
        /// </summary>
        public Decimal UserPk;
        public GetGroupsByI2Req()
        {
            // Unlike the neighbouring messages, the keys here default to 0 rather than -1.
            CommandId = DraneRenRemoteCmd.GetGroupsByI2ReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            institutionName = "";
            institutionPk = 0;
            UserPk = 0;
        }

        /// <summary>
        /// A request carries no result yet, so the status is always reset to NoStatus.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, 
            String instName, Decimal instPk, Decimal userPk)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            institutionName = instName;
            institutionPk = instPk;
            UserPk = userPk;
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
                AddXmlElementLevel2(ref xml, ref commandNode, X_INSTNAME, institutionName);
                // The keys are turned into text with ToString here, rather than passed as Decimal
                // to AddXmlElementLevel2.
                AddXmlElementLevel2(ref xml, ref commandNode, X_PK, institutionPk.ToString());
                // UserPk has its own X_USER tag, so it does not clash with the institution key
                // under X_PK.
                AddXmlElementLevel2(ref xml, ref commandNode, X_USER, UserPk.ToString());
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

                // A different command id, or any exception while reading the three fields, leads
                // to the three-argument Init with Unknown endpoints and Fail.
                if (CommandId == DraneRenRemoteCmd.GetGroupsByI2ReqCmd)
                {
                    int statusReturnVal = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusReturnVal;

                    institutionName = GetXmlValueString(abstracts, X_INSTNAME);
                    institutionPk = GetXmlValueDecimal(abstracts, X_PK);
                    UserPk = GetXmlValueDecimal(abstracts, X_USER);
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
