/*
 * Three shutdown messages, a notification, a request and a response, each add one application
 * endpoint to the common command id and status, and each convert to XML bytes and back. A sender
 * constructs one, calls Init to set the endpoints and payload, then calls GetXml or
 * GetTransportByteStream. On receipt, InitfromXmlInternal fills the fields from the parsed command
 * element. All three write the endpoint as its integer value under X_ENDPOINT and cast it straight
 * back, so both sides must use the same enum values. A wrong command id or any read error resets
 * the message with Unknown endpoints and a Fail status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    /// <summary>
    /// Notification whose only payload is a single endpoint value; its command id is set to
    /// EPShutdownNotifCmd when the object is constructed.
    /// </summary>
    [Serializable()]
    public class EPShutdownNotif : BaseMessage<EPShutdownNotif>
    {
        /// <summary>
        /// Endpoint the notification is about; it stays Unknown until Init or a parsed message sets
        /// it.
        /// </summary>
        public ApplicationEndpoint _appEndpoint = ApplicationEndpoint.Unknown;

        public EPShutdownNotif()
            : base()
        {
            // The command id is set here, so a new object serialises as this message type even if
            // Init is never called.
            this.CommandId = DraneRenRemoteCmd.EPShutdownNotifCmd;
            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
            this._appEndpoint = ApplicationEndpoint.Unknown;
        }

        /// <summary>
        /// Sets the addresses and the payload for sending; the status is set to NoStatus because a
        /// notification carries no result.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, ApplicationEndpoint appEndpoint)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this._appEndpoint = appEndpoint;
            this.StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        public override byte[] GetTransportByteStream()
        {
            return base.GetByteStream(this);
        }

        /// <summary>
        /// Writes the command id, then the status, then the endpoint as an integer, and returns the
        /// document as bytes; any exception gives null instead, so callers must check for null
        /// before sending.
        /// </summary>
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

                // The enum is cast to int here, and InitfromXmlInternal casts the integer back
                // without checking that it names a defined member.
                base.AddXmlElementLevel2(ref doc, ref commandNode, X_ENDPOINT, (int)this._appEndpoint);

                retValue = XmlDocument2ByteArray(doc);
            }
            catch (Exception)
            {
                retValue = null;
            }
            return retValue;
        }

        /// <summary>
        /// The command id is stored before it is checked, so a mismatched message keeps the id it
        /// arrived with while its status becomes Fail.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                this.CommandId = cmd;
                if (cmd == DraneRenRemoteCmd.EPShutdownNotifCmd)
                {
                    // The status is read as an integer and cast to the result enum without a range
                    // check.
                    int valueInt = base.GetXmlValueInt(abstracts, X_STATUS);
                    base.StatusResultId = (DraneRenRemoteCmdResult)valueInt;

                    this._appEndpoint = (ApplicationEndpoint)base.GetXmlValueInt(abstracts, X_ENDPOINT);
                }
                else
                {
                    // A wrong command id resets the message through the base Init with Unknown
                    // endpoints and a Fail status, instead of reading fields that belong to
                    // another message.
                    base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch (Exception)
            {
                // A read error, such as a missing or non-numeric element, ends in the same Fail
                // state and does not reach the caller.
                base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }

    /// <summary>
    /// Request naming the endpoint in _appEndpoint2Stop; it is serialised exactly like the
    /// notification, apart from its command id.
    /// </summary>
    [Serializable()]
    public class EPShutdownReq : BaseMessage<EPShutdownReq>
    {
        /// <summary>
        /// Endpoint to be stopped; it stays Unknown until Init or a parsed request sets it.
        /// </summary>
        public ApplicationEndpoint _appEndpoint2Stop = ApplicationEndpoint.Unknown;

        public EPShutdownReq()
            : base()
        {
            this.CommandId = DraneRenRemoteCmd.EPShutdownReqCmd;
            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
            this._appEndpoint2Stop = ApplicationEndpoint.Unknown;
        }

        /// <summary>
        /// Sets the addresses and the endpoint to stop; the status goes back to NoStatus because a
        /// request has no result yet.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, ApplicationEndpoint appEndpoint2Stop)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this._appEndpoint2Stop = appEndpoint2Stop;
            this.StatusResultId = DraneRenRemoteCmdResult.NoStatus;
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

                // All three shutdown messages use the same X_ENDPOINT element name, so only the
                // command id tells them apart in the XML.
                base.AddXmlElementLevel2(ref doc, ref commandNode, X_ENDPOINT, (int)this._appEndpoint2Stop);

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
                // Only the request command id is accepted; any other id falls through to the Fail
                // reset below.
                if (cmd == DraneRenRemoteCmd.EPShutdownReqCmd)
                {
                    int valueInt = base.GetXmlValueInt(abstracts, X_STATUS);
                    base.StatusResultId = (DraneRenRemoteCmdResult)valueInt;

                    this._appEndpoint2Stop = (ApplicationEndpoint)base.GetXmlValueInt(abstracts, X_ENDPOINT);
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
    /// Response to a shutdown request; unlike the other two messages, its status comes from the
    /// caller and is sent along with the endpoint.
    /// </summary>
    [Serializable()]
    public class EPShutdownResp : BaseMessage<EPShutdownResp>
    {
        public ApplicationEndpoint _appEndpoint = ApplicationEndpoint.Unknown;

        public EPShutdownResp()
            : base()
        {
            this.CommandId = DraneRenRemoteCmd.EPShutdownRespCmd;
            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
            this._appEndpoint = ApplicationEndpoint.Unknown;
        }

        /// <summary>
        /// Unlike the request and notification Init methods, this one takes the status from the
        /// caller, so the sender states the outcome.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, DraneRenRemoteCmdResult statusResultId, ApplicationEndpoint appEndpoint)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this.StatusResultId = statusResultId;
            this._appEndpoint = appEndpoint;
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

                base.AddXmlElementLevel2(ref doc, ref commandNode, X_ENDPOINT, (int)this._appEndpoint);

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
                if (cmd == DraneRenRemoteCmd.EPShutdownRespCmd)
                {
                    // The received status is kept as sent, so a Fail here may come from the peer
                    // or from the parse-failure reset below.
                    int valueInt = base.GetXmlValueInt(abstracts, X_STATUS);
                    base.StatusResultId = (DraneRenRemoteCmdResult)valueInt;

                    this._appEndpoint = (ApplicationEndpoint)base.GetXmlValueInt(abstracts, X_ENDPOINT);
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
}
