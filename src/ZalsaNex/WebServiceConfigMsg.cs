/*
 * Carries one address string, url, plus a status result. Init stores the address and marks the
 * status Success. GetXml writes the command id, the status and the address. InitfromXmlInternal
 * reads the status and address back, resetting through the base Init with Fail on a command
 * mismatch or any exception.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Runtime.Serialization.Formatters.Binary;

namespace ZalsaNex
{
    [Serializable()]
    public class WebServiceConfigMsg : BaseMessage<WebServiceConfigMsg>
    {
        public WebServiceConfigMsg()
            : base()
        {
            base.CommandId = DraneRenRemoteCmd.WebServiceConfigMsg;
            base.SourceEndpoint = ApplicationEndpoint.Unknown;
            base.DestinationEndpoint = ApplicationEndpoint.Unknown;
            // An empty address is what GetXml writes when Init is never called.
            url = "";
        }
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
                         string webserviceurl)
        {
            base.SourceEndpoint = sourceEndpoint;
            base.DestinationEndpoint = destinationEndpoint;
            // The status is set to Success whatever address is given, even an empty one.
            base.StatusResultId = DraneRenRemoteCmdResult.Success;
            url = webserviceurl;
        }
        public override byte[] GetTransportByteStream()
        {
            return base.GetByteStream(this);
        }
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
                // The address is written under the X_IPADDRESS element, which InitfromXmlInternal
                // reads back; it has no element of its own.
                AddXmlElementLevel2(ref doc, ref commandnode, X_IPADDRESS, url);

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
                // cmd is stored before the check, so after a mismatch CommandId holds the received
                // command rather than WebServiceConfigMsg.
                CommandId = cmd;
                if (CommandId == DraneRenRemoteCmd.WebServiceConfigMsg)
                {
                    int stat = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)stat;

                    url = GetXmlValueString(abstracts, X_IPADDRESS);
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
        public string url;
    }
}
