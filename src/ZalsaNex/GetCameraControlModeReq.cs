/*
 * A request with no payload beyond the common command id and status; it is built into XML bytes
 * for sending and filled back from parsed XML on receipt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    /// <summary>
    /// The command id carries the whole meaning of this message; no other field is written.
    /// </summary>
    [Serializable()]
    public class GetCameraControlModeReq : BaseMessage<GetCameraControlModeReq>
    {
        public GetCameraControlModeReq()
            : base()
        {
            // The endpoints start as Unknown; Init sets the addresses the message is sent with.
            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;

            this.CommandId = DraneRenRemoteCmd.GetCameraControlModeReqCmd;
        }

        /// <summary>
        /// Sets the addresses and resets the status to NoStatus, since a request has no result yet.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this.StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        public override byte[] GetTransportByteStream()
        {
            return base.GetByteStream(this);
        }

        /// <summary>
        /// Writes only the command id and status, and returns null if building the document fails.
        /// </summary>
        public override byte[] GetXml()
        {
            byte[] retValue = null;
            XmlDocument doc = null;
            XmlNode commandNode = null;

            try
            {
                base.CreateInitialXml(ref doc, ref commandNode);

                base.AddXmlElementLevel2(ref doc, ref commandNode, X_COMMAND_ID, this.CommandId2Str());
                base.AddXmlElementLevel2(ref doc, ref commandNode, X_STATUS, this.StatusResultId2Str());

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

                // Only the matching command id is accepted, and for it only the status element is
                // read.
                if (cmd == DraneRenRemoteCmd.GetCameraControlModeReqCmd)
                {
                    int valueInt = base.GetXmlValueInt(abstracts, X_STATUS);
                    base.StatusResultId = (DraneRenRemoteCmdResult)valueInt;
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
