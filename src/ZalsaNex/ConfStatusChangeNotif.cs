/*
 * Notifies that a user's state in a conference changed, carrying the user's name, institution, id,
 * the conference id and a change action code. Init sets these and clears the status to NoStatus.
 * GetXml writes each value as a second-level element, with the action as integer text.
 * InitfromXmlInternal reads them back; a failed action read falls back to Unknown, while any other
 * failed read resets the message to Fail.
 */
using System;
using System.Xml.Linq;
using System.Xml;

namespace ZalsaNex
{
    [System.Serializable]
    public class ConfStatusChangeNotif : BaseMessage<ConfStatusChangeNotif>
    {
        public string _userName;
        public string _instName;
        public decimal _userId;
        public int _conferenceId;
        /// <summary>
        /// Unknown is both the constructor default and the parse fallback for the action.
        /// </summary>
        public ChangeActionEnum _changeAction;

        public ConfStatusChangeNotif()
            : base()
        {
            CommandId = DraneRenRemoteCmd.ConfStatusChangeNotifCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
    
            _userName = "";
            _instName = "";
            _userId = 0;
            _conferenceId = 0;
            _changeAction = ChangeActionEnum.Unknown ;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            string userName, string instName, decimal userId, int conferenceId, ChangeActionEnum changeAction)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;

            _userName = userName;
            _instName = instName;
            _userId = userId;
            _conferenceId = conferenceId;
            _changeAction = changeAction;
            
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }


        private string ChangeActionEnum2Str(ChangeActionEnum changeAction)
        {
            // Converts the action to its numeric value as text, so a member with value 1 becomes
            // "1", which GetXmlValueInt parses on receipt.
            return (((int)(changeAction)).ToString());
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
                AddXmlElementLevel2(ref doc, ref Level1, X_USERNAME, _userName);
                AddXmlElementLevel2(ref doc, ref Level1, X_INSTNAME, _instName);
                AddXmlElementLevel2(ref doc, ref Level1, X_USERID, _userId);
                AddXmlElementLevel2(ref doc, ref Level1, X_CONFERENCEID, _conferenceId);
                //NOTE: Turns out .Net XmlDocument.BuildNodeContent does not handle conversion of int enums 
                //  to string enu string so we have to convert it manually below.
                AddXmlElementLevel2(ref doc, ref Level1, X_ACTION, ChangeActionEnum2Str(_changeAction));
                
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

                if (CommandId == DraneRenRemoteCmd.ConfStatusChangeNotifCmd)
                {
                    int statusId = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusId;
                    _userName = GetXmlValueString(abstracts, X_USERNAME);
                    _instName = GetXmlValueString(abstracts, X_INSTNAME);
                    // The user id is read as a decimal and the conference id as an int, matching
                    // the types they were written with.
                    _userId = GetXmlValueDecimal(abstracts, X_USERID);
                    _conferenceId = GetXmlValueInt(abstracts, X_CONFERENCEID);
                    // The action has its own try, so if its read throws, the name, institution and
                    // ids already read are kept and only the action becomes Unknown.
                    try
                    {
                        // The cast accepts any integer, including one with no named member.
                        _changeAction = (ChangeActionEnum)GetXmlValueInt(abstracts, X_ACTION);
                    }
                    catch
                    {
                        _changeAction = ChangeActionEnum.Unknown;
                    }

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
                // Reached when the status, name, institution or either id read throws.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }

        }

    }
}
