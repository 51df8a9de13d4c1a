/*
 * Asks to close a user session identified by a Guid token. Init sets the endpoints and token and
 * clears the status to NoStatus. GetXml writes the token's string form under X_TOKEN, and
 * InitfromXmlInternal reads it back with GetXmlValueGuid. The token is Guid.Empty until Init or a
 * parse runs.
 */
using System;
using System.Xml.Linq;
using System.Xml;

namespace ZalsaNex
{
    [System.Serializable]
    public class CloseUserSessionReq : BaseMessage<CloseUserSessionReq>
    {
        public Guid _SessionToken;

        public CloseUserSessionReq()
            : base()
        {
            CommandId = DraneRenRemoteCmd.CloseUserSessionReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
    
            _SessionToken = Guid.Empty;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, Guid sessionToken)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;

            _SessionToken = sessionToken;

            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        /// <summary>
        /// GetXml reads the token through this accessor rather than reading the field directly.
        /// </summary>
        public Guid GetSessionToken()
        {
            return _SessionToken;
        }
        

        public override byte[] GetTransportByteStream()
        {
            return (GetByteStream(this));
        }

        public override byte[] GetXml()
        {
            byte[] theData = null;
            XmlDocument doc = null;
            XmlNode Level1 = null;

            try
            {
                CreateInitialXml(ref doc, ref Level1);    // create the InitialXML

                AddXmlElementLevel2(ref doc, ref Level1, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref doc, ref Level1, X_STATUS, StatusResultId2Str());
                // Guid.ToString() gives 32 hex digits in hyphenated groups, and that text is what
                // the X_TOKEN element holds.
                AddXmlElementLevel2(ref doc, ref Level1, X_TOKEN, GetSessionToken().ToString());

                
                theData = XmlDocument2ByteArray(doc);
            }
            catch
            {
                // Any failure while building the XML returns null rather than throwing.
                theData = null;
            }

            return (theData);
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // CommandId is recorded before the check, so it holds the received command even
                // when the Fail branch runs.
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.CloseUserSessionReqCmd)
                {
                    int statusId = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusId;
                    // There is no separate fallback for the token, so if this read throws, the
                    // outer catch resets the whole message to Fail.
                    _SessionToken = GetXmlValueGuid(abstracts, X_TOKEN);
                }
                else
                {
                    // A different command resets the message through the three-argument Init
                    // overload with a Fail result.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch (Exception)
            {
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }

        }


    }
}
