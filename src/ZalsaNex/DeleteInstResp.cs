/*
 * Answers an instrument deletion request with a status result only. Init sets the endpoints and
 * the sender's status. GetXml writes the command id and the status, and InitfromXmlInternal
 * restores the status when the command id matches.
 */
using System;
using System.CodeDom;
using System.Xml;
using System.Xml.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

namespace ZalsaNex
{
    /// <summary>
    /// To response DeleteInstReq.
    /// </summary>
    [Serializable()]
    public class DeleteInstResp : BaseMessage<DeleteInstResp>
    {
        /// <summary>
        /// No status is set here; it keeps the base class's value until Init or parsing assigns
        /// one.
        /// </summary>
        public DeleteInstResp()
          : base()
        {
            CommandId = DraneRenRemoteCmd.DeleteInstRespCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, DraneRenRemoteCmdResult statusResultId)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            // The status is the whole content of this message, so it comes from the caller rather
            // than being cleared.
            StatusResultId = statusResultId;
        }
    
        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        public override byte[] GetXml()
        {
            byte[] data = null;
            XmlDocument doc = null;
            XmlNode commandNode = null;

            try
            {
                CreateInitialXml(ref doc, ref commandNode);
                AddXmlElementLevel2(ref doc, ref commandNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref doc, ref commandNode, X_STATUS, StatusResultId2Str());

                data = XmlDocument2ByteArray(doc);
            }
            catch
            {
                data = null;
            }

            return data;

        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;
                if (CommandId == DraneRenRemoteCmd.DeleteInstRespCmd)
                {
                    int intStatus = GetXmlValueInt(abstracts, X_STATUS);
                    // The integer is cast to the enum without a range check, so an unknown number
                    // is kept as it is.
                    StatusResultId = (DraneRenRemoteCmdResult)intStatus;
                }
                else
                {
                    // A different command id sets unknown endpoints and a Fail status, so a
                    // misrouted message reads as a failed deletion.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown,
                        DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // Any exception while reading gives the same Fail status.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown,DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
