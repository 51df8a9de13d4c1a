/*
 * Carries a single in-session flag between endpoints as XML. Init sets the endpoints and flag and
 * clears the status to NoStatus. GetXml writes the command id, status and flag, and
 * InitfromXmlInternal reads the flag back with GetXmlValueBool. The flag defaults to false, and a
 * mismatched command or a failed read resets the message to a Fail result.
 */
using System;
using System.Xml.Linq;
using System.Xml;

namespace ZalsaNex
{
    [System.Serializable]
    public class ControlSessionMsg : BaseMessage<ControlSessionMsg>
    {
        public bool _inSession;

        public ControlSessionMsg()
            : base()
        {
            CommandId = DraneRenRemoteCmd.ControlSessionMsgCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
    
            _inSession = false;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, bool inSession)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;

            // Init always resets the status, so a reused instance does not keep a status left by
            // an earlier parse.
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;

            _inSession = inSession;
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
                // The bool is passed to AddXmlElementLevel2 directly, without the manual integer
                // conversion used for enum fields.
                AddXmlElementLevel2(ref doc, ref Level1, X_INSESSION, _inSession);

                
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

                if (CommandId == DraneRenRemoteCmd.ControlSessionMsgCmd)
                {
                    int statusId = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusId;
                    // If the flag read throws, the outer catch turns the whole message into a Fail
                    // result instead of defaulting the flag.
                    _inSession = GetXmlValueBool(abstracts, X_INSESSION);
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
