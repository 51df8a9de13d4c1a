/*
 * Carries a reply holding one user's decimal key along with the user and institution names, and
 * sends it either as the base class byte stream or as XML. GetXml writes the command id, status,
 * institution name, user name and key as sibling elements, and InitfromXmlInternal reads the same
 * tags back, so the tags in both methods must stay in step. A wrong command id or any read failure
 * marks the message Fail instead of throwing.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Linq;

namespace ZalsaNex
{
    [Serializable]
    public class GetUserPkResp : BaseMessage<GetUserPkResp>
    {
        public string userName;
        public string institutionName;
        public Decimal userPk;

        /// <summary>
        /// Defaults describe an empty reply: unknown endpoints, key 0 and empty strings instead of
        /// null names.
        /// </summary>
        public GetUserPkResp():base()
        {
            CommandId = DraneRenRemoteCmd.GetUserPkRespCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            userPk = 0;
            userName = "";
            institutionName = "";
        }

        /// <summary>
        /// Fills every field in one call; the institution name comes before the user name in the
        /// argument list.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            DraneRenRemoteCmdResult statusResultId, string institutionN, string userN, decimal userpk)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this.StatusResultId = statusResultId;
            this.institutionName = institutionN;
            this.userName = userN;
            this.userPk = userpk;
        }
        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }


        /// <summary>
        /// Builds the XML form; any exception while building is swallowed and the method returns
        /// null, so callers must check the result before sending it.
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

                AddXmlElementLevel2(ref doc, ref commandNode, X_INSTNAME, institutionName);
                AddXmlElementLevel2(ref doc, ref commandNode, X_USERNAME, userName);
                // The key goes under the X_USERGUID tag as decimal text, for example 42 becomes
                // "42", and is parsed back as a decimal on read.
                AddXmlElementLevel2(ref doc, ref commandNode, X_USERGUID, userPk.ToString());

                retval = XmlDocument2ByteArray(doc);
            }
            catch (System.Exception e)
            {
                retval = null;
            }
            return retval;
        }
        /// <summary>
        /// CommandId is stored before the check, so on a mismatch the object keeps the foreign id
        /// while the three-argument Init resets the endpoints and sets Fail; an exception from any
        /// read has the same result.
        /// </summary>
        protected override void InitfromXmlInternal(System.Xml.Linq.XElement abstracts, ZalsaNex.DraneRenRemoteCmd cmd)
        {
            try
            {
                this.CommandId = cmd;
                if (this.CommandId == DraneRenRemoteCmd.GetUserPkRespCmd)
                {
                    int stVal = GetXmlValueInt(abstracts, X_STATUS);
                    this.StatusResultId = (DraneRenRemoteCmdResult)(stVal);
                    this.institutionName = GetXmlValueString(abstracts, X_INSTNAME);
                    this.userName = GetXmlValueString(abstracts, X_USERNAME);
                    this.userPk = GetXmlValueDecimal(abstracts, X_USERGUID);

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
