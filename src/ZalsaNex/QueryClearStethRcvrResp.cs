/*
 * Returns one ClearStethRcvrEnum value with a result status from a source to a destination
 * endpoint. Init takes the endpoints, the status and the value from the caller. GetXml writes the
 * command id, the status, and the value as integer text through ClearStethRcvrEnum2Str.
 * InitfromXmlInternal casts the integer it reads back to the enum. A mismatched command id, or any
 * exception while parsing, sets Fail with Unknown endpoints through the inherited three-argument
 * Init.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    [Serializable]
    public class QueryClearStethRcvrResp : BaseMessage<QueryClearStethRcvrResp>
    {
        /// <summary>
        /// Unknown until Init or a parse sets it; a failed parse leaves its earlier value in place.
        /// </summary>
        public ClearStethRcvrEnum _csRcvr;
        public QueryClearStethRcvrResp()
        {
            CommandId = DraneRenRemoteCmd.QueryClearStethRcvrRespCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            _csRcvr = ClearStethRcvrEnum.Unknown;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            DraneRenRemoteCmdResult statusResultId, ClearStethRcvrEnum csRcvr)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            // The caller's result is stored as given; Init does not reset it to NoStatus.
            StatusResultId = statusResultId;
            _csRcvr = csRcvr;

        }

        public override byte[] GetTransportByteStream()
        {
            return (GetByteStream(this));
        }

        /// <summary>
        /// Writes the numeric value; for example, a member equal to 2 becomes "2", so the receiver
        /// must use the same numbering.
        /// </summary>
        private string ClearStethRcvrEnum2Str(ClearStethRcvrEnum csRcvr)
        {
            return ((int)csRcvr).ToString();
        }

        public override byte[] GetXml()
        {
            byte[] arrXml = null;
            XmlDocument xmlDoc = null;
            XmlNode nodeLevel1 = null;

            try
            {
                CreateInitialXml(ref xmlDoc, ref nodeLevel1);

                AddXmlElementLevel2(ref xmlDoc, ref nodeLevel1, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref xmlDoc, ref nodeLevel1, X_STATUS, StatusResultId2Str());

                AddXmlElementLevel2(ref xmlDoc, ref nodeLevel1, X_CSRCVR, ClearStethRcvrEnum2Str(_csRcvr));

                arrXml = XmlDocument2ByteArray(xmlDoc);
            }

            catch
            {
                arrXml = null;
            }

            return (arrXml);
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.QueryClearStethRcvrRespCmd)
                {

                    int intStatus = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)intStatus;
                    // An integer outside the enum's members is stored without error, since enum
                    // casts do not throw.
                    _csRcvr = (ClearStethRcvrEnum)GetXmlValueInt(abstracts, X_CSRCVR);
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
    }
}
