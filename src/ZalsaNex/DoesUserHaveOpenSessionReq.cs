/*
 * Asks whether a named user at a named institution has an open session, as a message that converts
 * to and from XML. A sender calls Init with the endpoints and both names, which also resets the
 * status to NoStatus, then calls GetXml or GetTransportByteStream. On receipt, InitfromXmlInternal
 * fills the status and both names from their elements when the command id is this request's.
 * Otherwise it falls back to unknown endpoints and a Fail status.
 */
using System;
using System.Xml.Linq;
using System.Xml;

namespace ZalsaNex
{
    /// <summary>
    /// Who sends:      NorsaLixClient -> DraneRenServer
    /// When sent:      After a login sequence, and a successful patient ID login 
    ///                 and the authentication timestamp appears valid, 
    ///                 have client ask the server if the specific User
    ///                 has an open session with an authentication that is currently valid.
    /// Expects Response: Yes, DraneRenServer should respond with DoesUserHaveOpenSessionResp message.
    /// </summary>
    [Serializable]
    public class DoesUserHaveOpenSessionReq : BaseMessage<DoesUserHaveOpenSessionReq>
    {
        /// <summary>
        /// Both names start as empty strings, so a message sent without Init carries empty elements
        /// rather than nulls.
        /// </summary>
        public string InstitutionName;
        public string UserName;

        public DoesUserHaveOpenSessionReq()
        {
            CommandId = DraneRenRemoteCmd.DoesUserHaveOpenSessionReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            InstitutionName = "";
            UserName = "";
        }

        /// <summary>
        /// A request carries no result of its own, so every Init leaves StatusResultId at NoStatus
        /// whatever it held before.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint,
                            ApplicationEndpoint destinationEndpoint,
                            string institutionName,
                            string userName)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            InstitutionName = institutionName;
            UserName = userName;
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
            // <zalsanex>
            //  <commandid>doesuserhaveopensession_req</commandid>
            //    <status>noStatus</status>
            //    <institutionname></institutionname>
            //    <username></username>
            // </zalsanex>

            try
            {
                CreateInitialXml(ref mainDoc, ref rootNode);

                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_STATUS, StatusResultId2Str());

                // The names follow command id and status under the same element names that
                // InitfromXmlInternal reads back. They are written as given, without trimming.
                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_INSTNAME, InstitutionName);
                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_USERNAME, UserName);

                ans = XmlDocument2ByteArray(mainDoc);
            }
            catch
            {
                // Any failure while building the document yields null instead of an exception, so
                // callers must test the result before sending.
                ans = null;
            }
            return ans;
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // Stored before the comparison, so a mismatched message keeps the received command
                // id even though the else branch marks it failed.
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.DoesUserHaveOpenSessionReqCmd)
                {
                    int iStatusID = 0;
                    iStatusID = GetXmlValueInt(abstracts, X_STATUS);
                    // The cast keeps any integer, including one with no named result member.
                    StatusResultId = (DraneRenRemoteCmdResult)iStatusID;
                    InstitutionName = GetXmlValueString(abstracts, X_INSTNAME);
                    UserName = GetXmlValueString(abstracts, X_USERNAME);
                }
                else
                {
                    // A foreign command id is handled by the three-argument Init with unknown
                    // endpoints and Fail, not the four-argument one above. This method does not
                    // read the name elements on this path.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // Any exception while reading takes the same fallback as a foreign command id.
                // Names parsed before the exception are not reassigned by this method.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
