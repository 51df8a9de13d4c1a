/*
 * Carries only a command id and a status result as a notification. GetXml writes those two
 * elements, and InitfromXmlInternal reads the status back as an integer cast to
 * DraneRenRemoteCmdResult. GetTransportByteStream serializes through the base byte stream instead.
 * A command mismatch or any exception during reading resets through the base Init with Fail.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Runtime.Serialization.Formatters.Binary;

namespace ZalsaNex
{
    [Serializable()]
    public class VideoTerminatedNotif : BaseMessage<VideoTerminatedNotif>
    {
        public VideoTerminatedNotif()
            : base()
        {
            base.CommandId = DraneRenRemoteCmd.VideoTerminatedNotifCmd;
            base.SourceEndpoint = ApplicationEndpoint.Unknown;
            base.DestinationEndpoint = ApplicationEndpoint.Unknown;
        }
        public override byte[] GetTransportByteStream()
        {
            return base.GetByteStream(this);
        }
        /// <summary>
        /// Any exception while building the document yields null instead of a thrown error.
        /// </summary>
        public override byte[] GetXml()
        {
            byte[] buffer = null;
            XmlDocument doc = null;
            XmlNode commandnode = null;

            try
            {
                CreateInitialXml(ref doc, ref commandnode);
                AddXmlElementLevel2(ref doc, ref commandnode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref doc, ref commandnode, X_STATUS, StatusResultId2Str());
                buffer = XmlDocument2ByteArray(doc);
            }
            catch
            {
                buffer = null;
            }
            return buffer;
        }
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // cmd is stored before the comparison, so a mismatched message keeps the received
                // command id.
                CommandId = cmd;
                if (CommandId == DraneRenRemoteCmd.VideoTerminatedNotifCmd)
                {
                    int stat = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)stat;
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
