/*
 * Carries the server's answer to the open-session query: a result status plus a session token
 * Guid. Init sets the endpoints, result and token. GetXml writes the command id, status and the
 * token's string form, and InitfromXmlInternal reads the status and turns the token back into a
 * Guid through GetXmlValueGuid. A mismatched command id or a read failure falls back to unknown
 * endpoints and a Fail result.
 */
using System;
using System.Xml.Linq;
using System.Xml;

namespace ZalsaNex
{
    /// <summary>
    /// Who sends:      DraneRenServer -> NorsaLixClient
    /// When sent:      After the server receives the 
    ///                 the doesuserhaveopensession_req
    ///                 and there is an open DraneRen session for the institution
    ///                 and user specified in the doesuserhaveopensession_req message. 
    /// Expects Response: No.
    /// </summary>
    [Serializable]
    public class DoesUserHaveOpenSessionResp : BaseMessage<DoesUserHaveOpenSessionResp>
    {
        /// <summary>
        /// Token returned by GetSessionToken and written as the token element. It is set only by
        /// Init or by a successful read of a matching message.
        /// </summary>
        public Guid _SessionToken;

        public DoesUserHaveOpenSessionResp()
        {
            CommandId = DraneRenRemoteCmd.DoesUserHaveOpenSessionRespCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            _SessionToken = Guid.Empty;
    }

        public void Init(ApplicationEndpoint sourceEndpoint,
                            ApplicationEndpoint destinationEndpoint,
                            DraneRenRemoteCmdResult statusResultId,
                            Guid sessionToken)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            StatusResultId = statusResultId;
            _SessionToken = sessionToken;
        }

        public Guid GetSessionToken()
        {
            return _SessionToken;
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
            //      <commandid>doesuserhaveopensession_resp</commandid>
            //      <status>success</status>
            //      <token>1234-5678-9012</token>
            //  </zalsanex>

            try
            {
                CreateInitialXml(ref mainDoc, ref rootNode);

                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_STATUS, StatusResultId2Str());
                // Guid.ToString() with no format string gives the 32 hex digits split by hyphens
                // into groups of 8-4-4-4-12. The receiving side reads this text back with
                // GetXmlValueGuid.
                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_TOKEN, GetSessionToken().ToString());

                ans = XmlDocument2ByteArray(mainDoc);
            }
            catch
            {
                // Conversion errors give null instead of an exception, so callers must check the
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
                // calls below do not set CommandId.
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.DoesUserHaveOpenSessionRespCmd)
                {
                    int iStatusID = 0;
                    iStatusID = GetXmlValueInt(abstracts, X_STATUS);
                    // Any integer is accepted by the cast, so an unknown status number passes
                    // through unchanged.
                    StatusResultId = (DraneRenRemoteCmdResult)iStatusID;

                    // The token is read only when the command id matches this response.
                    _SessionToken = GetXmlValueGuid(abstracts, X_TOKEN);
                }
                else
                {
                    // A foreign command id leaves the status as Fail with unknown endpoints. No
                    // token element is read on this path.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // A failure in either read leads to the same Fail fallback as a foreign command
                // id.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
