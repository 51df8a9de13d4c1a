using System;
using System.Xml.Linq;
using System.Xml;

namespace ZalsaNex
{
    /// <summary>
    /// Who sends:      NorsaLix Client -> DraneRenServer
    /// When sent:      Meant for Welderel machine to notify DRANEREN that some DRANEREN message
    ///                 needs to be performed by the Welderel Machine.
    /// Expects Response: No, DraneRenServer should NOT send back to the client.
    /// </summary>
    [Serializable]
    public class ECGStatusNotif : BaseMessage<ECGStatusNotif>
    {
        /// <summary>
        /// Only the command and status go on the wire, with no payload. No Init is declared, so
        /// endpoints and status are set through inherited members.
        /// </summary>
        public ECGStatusNotif ()
        {
            CommandId = DraneRenRemoteCmd.ECGStatusNotifCmd;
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
            //      <commandid>ecgstatusnotif</commandid>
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
                // The command is stored before the check, so a mismatched command survives with
                // the status set to Fail.
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.ECGStatusNotifCmd)
                {
                    int iStatusID = 0;
                    iStatusID = GetXmlValueInt(abstracts, X_STATUS);
                    // The cast is not range-checked.
                    StatusResultId = (DraneRenRemoteCmdResult)iStatusID;
                }
                else
                {
                    // This class declares no Init, so this call binds to an inherited overload.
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
