/*
 * A password-reset request that carries a user name, and a response with no payload, both built
 * into XML bytes after the common command id and status and both filled back from parsed XML. The
 * request's Init sets NoStatus and the user name. The response's Init takes the outcome as its
 * status, which is the only information the response carries. A mismatched command id or a read
 * error leaves either message with Unknown endpoints and a Fail status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    /// <summary>
    /// Request naming the account whose password is to be reset; the name is sent as text under
    /// X_USERNAME.
    /// </summary>
    [Serializable()]
    public class ForgotPasswordReq : BaseMessage<ForgotPasswordReq>
    {
        /// <summary>
        /// Starts as an empty string from the constructor; Init stores whatever the caller passes,
        /// null included.
        /// </summary>
        public String UserName;

        public ForgotPasswordReq()
            : base()
        {
            this.CommandId = DraneRenRemoteCmd.ForgotPasswordReqCmd;
            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
            this.UserName = "";
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, string username)
        {
            // A request has no result yet, so its status starts at NoStatus.
            this.StatusResultId = DraneRenRemoteCmdResult.NoStatus;
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this.UserName = username;
        }

        public override byte[] GetTransportByteStream()
        {
            return base.GetByteStream(this);
        }

        public override byte[] GetXml()
        {
            byte[] retValue = null;
            XmlDocument doc = null;
            XmlNode commandNode = null;

            try
            {
                base.CreateInitialXml(ref doc, ref commandNode);

                base.AddXmlElementLevel2(ref doc, ref commandNode, X_COMMAND_ID, CommandId2Str());
                base.AddXmlElementLevel2(ref doc, ref commandNode, X_STATUS, StatusResultId2Str());

                // Written as a text element; the receiver reads it back with GetXmlValueString.
                base.AddXmlElementLevel2(ref doc, ref commandNode, X_USERNAME, UserName);

                retValue = XmlDocument2ByteArray(doc);
            }
            catch (Exception)
            {
                retValue = null;
            }
            return retValue;
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                this.CommandId = cmd;
                // Only the request command id leads to reading the user name; any other id fails
                // the message below.
                if (cmd == DraneRenRemoteCmd.ForgotPasswordReqCmd)
                {
                    int valueInt = base.GetXmlValueInt(abstracts, X_STATUS);
                    base.StatusResultId = (DraneRenRemoteCmdResult)valueInt;

                    this.UserName = base.GetXmlValueString(abstracts, X_USERNAME);
                }
                else
                {
                    base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch (Exception)
            {
                base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }

    /// <summary>
    /// Response with no payload of its own: the status alone reports the outcome.
    /// </summary>
    [Serializable()]
    public class ForgotPasswordResp : BaseMessage<ForgotPasswordResp>
    {
        public ForgotPasswordResp()
            : base()
        {
            this.CommandId = DraneRenRemoteCmd.ForgotPasswordRespCmd;
            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
        }

        /// <summary>
        /// The status the caller passes in is the whole content of this response.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, DraneRenRemoteCmdResult statusResultId)
        {
            this.StatusResultId = statusResultId;
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
        }

        public override byte[] GetTransportByteStream()
        {
            return base.GetByteStream(this);
        }

        public override byte[] GetXml()
        {
            byte[] retValue = null;
            XmlDocument doc = null;
            XmlNode commandNode = null;

            try
            {
                base.CreateInitialXml(ref doc, ref commandNode);

                base.AddXmlElementLevel2(ref doc, ref commandNode, X_COMMAND_ID, CommandId2Str());
                base.AddXmlElementLevel2(ref doc, ref commandNode, X_STATUS, StatusResultId2Str());

                // Only the command id and status are written, because this message has no payload
                // element.
                retValue = XmlDocument2ByteArray(doc);
            }
            catch (Exception)
            {
                retValue = null;
            }
            return retValue;
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                this.CommandId = cmd;
                if (cmd == DraneRenRemoteCmd.ForgotPasswordRespCmd)
                {
                    int valueInt = base.GetXmlValueInt(abstracts, X_STATUS);
                    base.StatusResultId = (DraneRenRemoteCmdResult)valueInt;
                }
                else
                {
                    // This calls the class's own three-argument Init rather than the base Init
                    // that the other messages use; the result is still Unknown endpoints and a
                    // Fail status.
                    this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch (Exception)
            {
                this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
