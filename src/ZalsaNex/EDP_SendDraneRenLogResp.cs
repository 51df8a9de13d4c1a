using System;
using System.Xml.Linq;
using System.Xml;

namespace ZalsaNex
{
    /// <summary>
    /// Who sends:      DraneRenServer -> EDP PDB Client
    /// When sent:      In response to the EDP PDB Client's request that DraneRen send the full
    ///                 DraneRen log for a particular patient.
    /// Expects Response: No, the client should NOT send back to the server.
    /// </summary>
    [Serializable]
    public class EDP_SendDraneRenLogResp : BaseMessage<EDP_SendDraneRenLogResp>
    {
        /// <summary>
        /// The reply carries only the command and status. No Init is declared, so endpoints and
        /// status are set through inherited members.
        /// </summary>
        public EDP_SendDraneRenLogResp()
        {
            CommandId = DraneRenRemoteCmd.EDP_SendDraneRenLogRespCmd;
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
            //      <commandid>edp_senddranerenlogresp</commandid>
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
                // Any failure gives null rather than an exception.
                ans = null;
            }
            return ans;
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // The command is stored before the check. A mismatched command is kept and the
                // status becomes Fail.
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.EDP_SendDraneRenLogRespCmd)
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
