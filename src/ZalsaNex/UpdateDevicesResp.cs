/*
 * Status-only reply to a device update: GetXml writes just the command id and status, and
 * InitfromXmlInternal reads the status back. A mismatched command id or a parse error turns the
 * object into a Fail response with unknown endpoints.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    [Serializable]
    public class UpdateDevicesResp : BaseMessage<UpdateDevicesResp> 
    {
        public UpdateDevicesResp()
            : base()
        {
            CommandId = DraneRenRemoteCmd.UpdateDevicesRespCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, DraneRenRemoteCmdResult status)
        {
            StatusResultId = status;
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
        }

        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        /// <summary>
        /// Returns null instead of a partial payload if building the XML fails.
        /// </summary>
        public override byte[] GetXml()
        {
            byte[] response = null;
            XmlDocument doc = null;
            XmlNode rootNode = null;

            try
            {
                CreateInitialXml(ref doc, ref rootNode);
                AddXmlElementLevel2(ref doc, ref rootNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref doc, ref rootNode, X_STATUS, StatusResultId2Str());
                response = XmlDocument2ByteArray(doc);
            }
            catch
            {
                response = null;
            }
            return response;
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;

                // A payload for another command is not parsed; its status is discarded in favour
                // of Fail.
                if (CommandId == DraneRenRemoteCmd.UpdateDevicesRespCmd)
                {
                    int resultInt = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)resultInt;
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
