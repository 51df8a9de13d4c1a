/*
 * Requests a log transfer with a message whose only content is its command id and status. Init
 * sets the two endpoints and resets the status to NoStatus. GetXml writes just the command id and
 * status elements, and InitfromXmlInternal reads the status back when the command id is this
 * request's. A mismatched id or any read error falls back to unknown endpoints and a Fail status,
 * while the received command id is kept.
 */
using System;
using System.Xml.Linq;
using System.Xml;

namespace ZalsaNex
{
    /// <summary>
    /// Who sends:      EDP PDB Client -> DraneRenServer 
    /// When sent:      Meant for EDP PDB Client to request that DraneRen send the full
    ///                 DraneRen log for a particular patient.
    /// </summary>
    [Serializable]
    public class EDP_SendDraneRenLogReq : BaseMessage<EDP_SendDraneRenLogReq>
    {
        public EDP_SendDraneRenLogReq()
        {
            CommandId = DraneRenRemoteCmd.EDP_SendDraneRenLogReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
        }

        /// <summary>
        /// After Init the status is always NoStatus, because the request carries no result of its
        /// own.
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
            //      <commandid>edp_senddranerenlogreq</commandid>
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
                // Any exception gives null instead of an exception, so callers must test the
                // returned array.
                ans = null;
            }
            return ans;
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // The received id is kept even when it does not match, because the fallback Init
                // calls do not set CommandId.
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.EDP_SendDraneRenLogReqCmd)
                {
                    int iStatusID = 0;
                    iStatusID = GetXmlValueInt(abstracts, X_STATUS);
                    // The cast keeps any integer, so a status number with no named member passes
                    // through unchanged.
                    StatusResultId = (DraneRenRemoteCmdResult)iStatusID;
                }
                else
                {
                    // A foreign command id is not read further. The message is marked Fail with
                    // unknown endpoints.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // A read error ends in the same Fail state as a foreign command id.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
