using System;
using System.Xml.Linq;
using System.Xml;

namespace ZalsaNex
{
    /// <summary>
    /// Who sends:      NorsaLix Client -> Welderel
    /// When sent:      Meant to be used to ask the remote NorsaLix client what its
    ///                 current state is, one example is to ask a NorsaLix client
    ///                 after losing a connection and then restablishing connection
    ///                 with that remote client.
    /// Expects Response: No, Welderel should NOT send back to the client.
    /// </summary>
    [Serializable]
    public class ECGStatusResp : BaseMessage<ECGStatusResp>
    {
        /// <summary>
        /// No Init is declared here, so endpoints and status are set through inherited members.
        /// Only the command and status are written.
        /// </summary>
        public ECGStatusResp()
        {
            CommandId = DraneRenRemoteCmd.ECGStatusRespCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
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
            //      <commandid>ecgstatus_resp</commandid>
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
                // Any failure gives null instead of throwing.
                ans = null;
            }
            return ans;
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // The command is stored before the check. On a mismatch it remains the received
                // one and the status is set to Fail.
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.ECGStatusRespCmd)
                {
                    int iStatusID = 0;
                    iStatusID = GetXmlValueInt(abstracts, X_STATUS);
                    // The cast is not range-checked.
                    StatusResultId = (DraneRenRemoteCmdResult)iStatusID;
                }
                else
                {
                    // This class declares no Init, so the call binds to an inherited overload.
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
