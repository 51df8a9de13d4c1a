using System;
using System.Xml.Linq;
using System.Xml;

namespace ZalsaNex
{
    /// <summary>
    /// Who sends:      Welderel -> NorsaLix
    /// When sent:      Meant to ask NorsaLix client what its current state is,
    ///                 perhaps used after connection is lost to Welderel and then Welderel
    ///                 reconnects to NorsaLix client.
    /// Expects Response: Yes, Response is ECGStatusResp message.
    /// </summary>
    [Serializable]
    public class ECGStatusReq : BaseMessage<ECGStatusReq>
    {
        public ECGStatusReq()
        {
            CommandId = DraneRenRemoteCmd.ECGStatusReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
        }

        /// <summary>
        /// Status is always reset to NoStatus. The request carries nothing beyond the command and
        /// status.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint,
                                ApplicationEndpoint destinationEndpoint)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        public override byte[] GetXml()
        {
            byte[] ans = null;
            XmlDocument mainDoc = null;
            XmlNode rootNode = null;

            // sample outgoing xml message used to send message data.
            //  <zalsanex>
            //      <commandid>ecgstatus_req</commandid>
            //      <status>noStatus</status>
            //  </zalsanex>

            try
            {
                CreateInitialXml(ref mainDoc, ref rootNode);

                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_STATUS, StatusResultId2Str());

                ans = XmlDocument2ByteArray(mainDoc);
            }
            catch
            {
                // Any failure while building yields null, so callers must check before sending.
                ans = null;
            }
            return ans;
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // The command is stored before the check. A mismatch keeps the received command
                // and only sets the status to Fail.
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.ECGStatusReqCmd)
                {
                    int iStatusID = 0;
                    iStatusID = GetXmlValueInt(abstracts, X_STATUS);
                    // The cast is not range-checked, so an unknown integer is kept as an unnamed
                    // value.
                    StatusResultId = (DraneRenRemoteCmdResult)iStatusID;
                }
                else
                {
                    // Three arguments do not match the two-argument Init above, so this binds to
                    // an inherited overload.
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
