/*
 * Carries a connection action between two users in a conference: local and target user ids, a
 * conference id, an action code and a connection type. Init fills them, defaults the type to
 * ClearSteth and clears the status to NoStatus. GetXml writes each value as a second-level
 * element, with both enums sent as integers. InitfromXmlInternal reads all of them back inside one
 * try, so a single read that throws resets the message to a Fail result.
 */
using System;
using System.Xml.Linq;
using System.Xml;

namespace ZalsaNex
{
    [System.Serializable]
    public class ClearStethConnectionMsg : BaseMessage<ClearStethConnectionMsg>
    {
        /// <summary>
        /// Both user ids are decimals and the conference id is an int, and InitfromXmlInternal
        /// reads each back with the matching decimal or int reader.
        /// </summary>
        public decimal _localUserId;
        public decimal _sendToUserId;
        public int _conferenceId;
        public ClearStethConnActionEnum _action;
        /// <summary>
        /// ClearSteth is the default in both the constructor and Init's optional parameter, so
        /// callers that omit the type get ClearSteth.
        /// </summary>
        public ClearStethConnTypeEnum _type;

        public ClearStethConnectionMsg()
            : base()
        {
            CommandId = DraneRenRemoteCmd.ClearStethConnectionMsgCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
    
            _localUserId = 0;
            _sendToUserId = 0;
            _conferenceId = 0;
            _action = ClearStethConnActionEnum.Unknown;
            _type = ClearStethConnTypeEnum.ClearSteth;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
                            decimal localUserId, decimal sendToUserId, int conferenceId, ClearStethConnActionEnum action, ClearStethConnTypeEnum type = ClearStethConnTypeEnum.ClearSteth)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;

            _localUserId = localUserId;
            _sendToUserId = sendToUserId;
            _conferenceId = conferenceId;
            _action = action;
            _type = type;

            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }


        public override byte[] GetTransportByteStream()
        {
            return (GetByteStream(this));
        }


        private string ClearStethConnAction2Str(ClearStethConnActionEnum action)
        {
            // Converts the action to its numeric value as text, so a member with value 2 is
            // written as "2".
            return (((int)(action)).ToString());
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
                AddXmlElementLevel2(ref doc, ref Level1, X_LOCALUSERID, _localUserId);
                AddXmlElementLevel2(ref doc, ref Level1, X_SENDTOUSERID, _sendToUserId);
                AddXmlElementLevel2(ref doc, ref Level1, X_CONFERENCEID, _conferenceId);
                //NOTE: Turns out .Net XmlDocument.BuildNodeContent does not handle conversion of int enums 
                //  to string enum so we have to convert it manually below.
                AddXmlElementLevel2(ref doc, ref Level1, X_ACTION, ClearStethConnAction2Str(_action));
                // An Int32 is passed instead of the enum, following the note above about enum
                // conversion, and the receiver reads it back with GetXmlValueInt.
                AddXmlElementLevel2(ref doc, ref Level1, X_TYPE, (Int32)_type);
                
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

                if (CommandId == DraneRenRemoteCmd.ClearStethConnectionMsgCmd)
                {
                    int statusId = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusId;
                    _localUserId = GetXmlValueDecimal(abstracts, X_LOCALUSERID);
                    _sendToUserId = GetXmlValueDecimal(abstracts, X_SENDTOUSERID);
                    _conferenceId = GetXmlValueInt(abstracts, X_CONFERENCEID);
                    // Unlike the other enum reads in this set of messages, action and type have no
                    // inner try, so a read that throws here sends the whole message to the Fail
                    // reset. The casts accept any integer.
                    _action = (ClearStethConnActionEnum)GetXmlValueInt(abstracts, X_ACTION);
                    _type = (ClearStethConnTypeEnum)GetXmlValueInt(abstracts, X_TYPE);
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
                // Reached when any of the seven reads throws.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }

        }



    }
}
