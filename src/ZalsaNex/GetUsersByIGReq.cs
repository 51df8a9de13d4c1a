/*
 * Defines a request for the users of one group, identified by a decimal group key. GetXml writes
 * the command id, status and key as sibling elements and InitfromXmlInternal reads them back under
 * the same tags; the key is -1 until Init sets it.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Linq;

namespace ZalsaNex
{
    [Serializable]
    public class GetUsersByIGReq : BaseMessage<GetUsersByIGReq>
    {
        public decimal GroupPk;

        public GetUsersByIGReq() : base()
        {
            CommandId = DraneRenRemoteCmd.GetUsersByIGReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            // -1 stays in place until Init supplies a key; GetUsersByIGResp starts its own key at
            // 0 instead.
            GroupPk = -1;
        }

        /// <summary>
        /// Status is set to NoStatus; the request carries only the endpoints and the group key.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, decimal grouppk)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this.GroupPk = grouppk;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }
        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        /// <summary>
        /// The key is passed to AddXmlElementLevel2 as a decimal rather than as text; a failure
        /// anywhere returns null.
        /// </summary>
        public override byte[] GetXml()
        {
            byte[] retval = null;
            XmlDocument doc = null;
            XmlNode commandNode = null;

            try
            {
                CreateInitialXml(ref doc, ref commandNode);
                AddXmlElementLevel2(ref doc, ref commandNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref doc, ref commandNode, X_STATUS, StatusResultId2Str());
                AddXmlElementLevel2(ref doc, ref commandNode, X_PK, GroupPk);

                retval = XmlDocument2ByteArray(doc);
            }
            catch (System.Exception e)
            {
                retval = null;
            }
            return retval;
        }
        /// <summary>
        /// On a mismatched command id or an exception, base.Init sets unknown endpoints and a Fail
        /// status; CommandId keeps the value passed in.
        /// </summary>
        protected override void InitfromXmlInternal(System.Xml.Linq.XElement abstracts, ZalsaNex.DraneRenRemoteCmd cmd)
        {
            try
            {
                this.CommandId = cmd;
                if (this.CommandId == DraneRenRemoteCmd.GetUsersByIGReqCmd)
                {
                    int stVal = GetXmlValueInt(abstracts, X_STATUS);
                    this.StatusResultId = (DraneRenRemoteCmdResult)(stVal);
                    this.GroupPk = GetXmlValueDecimal(abstracts, X_PK);
                }
                else
                    base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);

            }
            catch (System.Exception e)
            {
                base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }

    }
}
