/*
 * Request and response for a user-access lookup: the request carries a decimal user key and the
 * response a decimal profile key, each next to the command id and status. Senders call Init and
 * then GetXml or GetTransportByteStream. GetXml returns null instead of throwing. Receivers go
 * through InitfromXmlInternal, which reads the elements back only when the command id matches.
 * Otherwise, or on any exception, it falls back to Unknown endpoints with a Fail result.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    #region request
    [Serializable]
    public class GetUserAccessReq : BaseMessage<GetUserAccessReq>
    {
        /// <summary>
        /// User key sent to the responder; 0 until Init sets it.
        /// </summary>
        public decimal userPk;
        public GetUserAccessReq() {       
            this.CommandId = DraneRenRemoteCmd.GetUserAccessReqCmd;
            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
            this.userPk = 0;
            
        }
        /// <summary>
        /// Status is reset to NoStatus here, so a reused request object does not keep a result from
        /// an earlier parse.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint,
                        ApplicationEndpoint destinationEndpoint, 
                        decimal userpk) {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this.userPk = userpk;
            this.StatusResultId = DraneRenRemoteCmdResult.NoStatus;
            
        }
        
        #region Byte Send Stream functions
        public override byte[] GetTransportByteStream() {
            return GetByteStream(this);
        }
        public override byte[] GetXml() {
            byte[] returnByteArray = null;
            XmlDocument doc = null;
            XmlNode commandNode = null;
            try {               
                CreateInitialXml(ref doc, ref commandNode);
                AddXmlElementLevel2(ref doc, ref commandNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref doc, ref commandNode, X_STATUS, StatusResultId2Str());
                // The decimal is turned into text with ToString, which uses the current culture,
                // and is read back by GetXmlValueDecimal.
                AddXmlElementLevel2(ref doc, ref commandNode, X_USER, userPk.ToString());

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
        /// Only GetUserAccessReqCmd is parsed; the status element is cast to the result enum
        /// without checking that the integer names a member.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd) {
            try {
                this.CommandId = cmd;
                if (this.CommandId == DraneRenRemoteCmd.GetUserAccessReqCmd) {
                    int sr = GetXmlValueInt(abstracts, X_STATUS);
                    this.StatusResultId = (DraneRenRemoteCmdResult)sr;
                    this.userPk = GetXmlValueDecimal(abstracts, X_USER);

                }
                else {
                    // base.Init is named so that the inherited three-argument overload runs; this
                    // class's own three-argument Init takes a decimal key in third place, not a
                    // result code.
                    base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch {
                base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
        #endregion
    }
    #endregion



    #region response
    [Serializable]
    public class GetUserAccessResp : BaseMessage<GetUserAccessResp>
    {
        /// <summary>
        /// Profile key returned for the requested user; 0 until Init or the reader sets it.
        /// </summary>
        public decimal pacsUserProfilePk;


        public GetUserAccessResp() {
            this.CommandId = DraneRenRemoteCmd.GetUserAccessRespCmd;
            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
            this.pacsUserProfilePk = 0;
        }
        /// <summary>
        /// All four values come from the caller, including the status, so the responder decides the
        /// result code that is sent.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint,
                        ApplicationEndpoint destinationEndpoint,
                        DraneRenRemoteCmdResult statusResultId,
                        decimal pupPk) {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this.StatusResultId = statusResultId;
            this.pacsUserProfilePk = pupPk;
        }

        #region Byte Send Stream functions
        public override byte[] GetTransportByteStream() {
            return GetByteStream(this);
        }
        /// <summary>
        /// Writes command id, status and the profile key, and returns null when any step throws.
        /// </summary>
        public override byte[] GetXml() {
            byte[] returnByteArray = null;
            XmlDocument doc = null;
            XmlNode commandNode = null;
            try {
                CreateInitialXml(ref doc, ref commandNode);
                AddXmlElementLevel2(ref doc, ref commandNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref doc, ref commandNode, X_STATUS, StatusResultId2Str());
                // Here the decimal is passed straight to AddXmlElementLevel2, unlike the request,
                // which converts its key with ToString first.
                AddXmlElementLevel2(ref doc, ref commandNode, X_PACSUSERPROFILEPK, pacsUserProfilePk);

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
        /// Accepts only GetUserAccessRespCmd; an exception while reading the status or the key
        /// leads to the same Fail fallback as a wrong command id.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd) {
            try {
                this.CommandId = cmd;
                if (this.CommandId == DraneRenRemoteCmd.GetUserAccessRespCmd) {
                    int sr = GetXmlValueInt(abstracts, X_STATUS);
                    this.StatusResultId = (DraneRenRemoteCmdResult)sr;
                    this.pacsUserProfilePk = GetXmlValueDecimal(abstracts, X_PACSUSERPROFILEPK);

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
