/*
 * Request for looking up a user's key from an institution name and a user name. Init fills both
 * names and sets the status to NoStatus. GetXml writes the command id, status, institution name
 * and user name, and returns null if building fails. InitfromXmlInternal reads the values back
 * only for GetUserPkReqCmd; otherwise, or on an exception, it calls the three-argument Init with
 * Unknown endpoints and Fail.
 */
using System;
using System.Xml;
using System.Xml.Linq;


namespace ZalsaNex
{
    #region request
    [Serializable]
    public class GetUserPkReq : BaseMessage<GetUserPkReq>
    {
        /// <summary>
        /// Both names start as empty strings, not null.
        /// </summary>
        public string userName;
        public string institutionName;
        public GetUserPkReq() {
            this.CommandId = DraneRenRemoteCmd.GetUserPkReqCmd;
            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
            this.userName = "";
            this.institutionName = "";
        }
        /// <summary>
        /// Institution comes before user in the parameters, the reverse of the field declarations.
        /// Swapping the arguments at a call site would send each name under the other's element.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint,
                        ApplicationEndpoint destinationEndpoint, 
                        string institutionN ,string userN) {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this.institutionName = institutionN;
            this.userName = userN;
            this.StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }
        #region Byte Send Stream functions
        public override byte[] GetTransportByteStream() {
            return GetByteStream(this);
        }
        /// <summary>
        /// Writes the institution name before the user name, and returns null instead of throwing
        /// when any step fails.
        /// </summary>
        public override byte[] GetXml() {
            byte[] returnByteArray = null;
            XmlDocument doc = null;
            XmlNode commandNode = null;
            try {                
                CreateInitialXml(ref doc, ref commandNode);
                AddXmlElementLevel2(ref doc, ref commandNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref doc, ref commandNode, X_STATUS, StatusResultId2Str());
                AddXmlElementLevel2(ref doc, ref commandNode, X_INSTNAME, institutionName);
                AddXmlElementLevel2(ref doc, ref commandNode, X_USERNAME, this.userName);
                returnByteArray = XmlDocument2ByteArray(doc);
            }
            catch {
                returnByteArray = null;
            }

            return returnByteArray;
        }
        #endregion


        #region receive
        /// <summary>
        /// Names are read by element name, so the writer's order is not relied on. A cmd other than
        /// GetUserPkReqCmd is not parsed and leads to the Fail fallback.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd) {
            try {
                this.CommandId = cmd;
                if (this.CommandId == DraneRenRemoteCmd.GetUserPkReqCmd) {
                    int sr = GetXmlValueInt(abstracts, X_STATUS);
                    this.StatusResultId = (DraneRenRemoteCmdResult)sr;
                    this.institutionName  = GetXmlValueString(abstracts, X_INSTNAME);
                    this.userName = GetXmlValueString(abstracts, X_USERNAME);

                }
                else {
                    this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch {
                this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
        #endregion
    }
    #endregion


    
}
