/*
 * Defines a request for a range of an institution's users, given by an institution key, a from
 * index, a to index and a subscription id. GetXml writes these after the command id and status,
 * using X_PK for the key and X_TAG1, X_TAG2 and X_TAG3 for from, to and subscription id, and
 * InitfromXmlInternal reads them back under the same tags. A wrong command id or a read failure
 * leaves a Fail status.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Linq;
namespace ZalsaNex
{
    [Serializable]
    public class GetUsersByRangeReq : BaseMessage<GetUsersByRangeReq>
    {
        public decimal institutionPk;
        public int From_Index;
        public int To_Index;
        public int SubscriptionID;

        /// <summary>
        /// The key and both indices start at -1 and the subscription id at 0 until Init sets them;
        /// no ordering between the two indices is checked here.
        /// </summary>
        public GetUsersByRangeReq()
            : base()
        {
            CommandId = DraneRenRemoteCmd.GetUsersByRangeReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            institutionPk = -1;
            this.From_Index = -1;
            this.To_Index = -1;
            this.SubscriptionID = 0;
        }
        /// <summary>
        /// Copies the arguments as given, without range checks, and sets status to NoStatus.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, 
            decimal instPk, int from, int to, int subscriptionID)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this.institutionPk = instPk;
            this.From_Index = from;
            this.To_Index = to;
            this.SubscriptionID = subscriptionID;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        /// <summary>
        /// Numeric fields go to AddXmlElementLevel2 as numbers, not strings, in the fixed order
        /// key, from, to, subscription id; an exception returns null.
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
                AddXmlElementLevel2(ref doc, ref commandNode, X_PK, institutionPk);
                AddXmlElementLevel2(ref doc, ref commandNode, X_TAG1, this.From_Index);
                AddXmlElementLevel2(ref doc, ref commandNode, X_TAG2, this.To_Index);
                AddXmlElementLevel2(ref doc, ref commandNode, X_TAG3, this.SubscriptionID);

                retval = XmlDocument2ByteArray(doc);
            }
            catch (System.Exception e)
            {
                retval = null;
            }
            return retval;
        }
   
        /// <summary>
        /// The tag-to-field mapping must match GetXml: X_TAG1 from, X_TAG2 to, X_TAG3 subscription
        /// id. A mismatched command id or an exception resets the message through the
        /// three-argument Init with a Fail status.
        /// </summary>
        protected override void InitfromXmlInternal(System.Xml.Linq.XElement abstracts, ZalsaNex.DraneRenRemoteCmd cmd)
        {
            try
            {
                this.CommandId = cmd;
                if (this.CommandId == DraneRenRemoteCmd.GetUsersByRangeReqCmd)
                {
                    int stVal = GetXmlValueInt(abstracts, X_STATUS);
                    this.StatusResultId = (DraneRenRemoteCmdResult)(stVal);
                    this.institutionPk = GetXmlValueDecimal(abstracts, X_PK);
                    this.From_Index = GetXmlValueInt(abstracts, X_TAG1);
                    this.To_Index = GetXmlValueInt(abstracts, X_TAG2);
                    this.SubscriptionID = GetXmlValueInt(abstracts, X_TAG3);
                    

                }
                else
                    this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);

            }
            catch (System.Exception e)
            {
                this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }

    }
}
