/*
 * Builds and parses a response message carrying a conference id and a list of participants, each
 * with a user id, user name and institution name. GetXml writes the header and the id, then
 * AddConfParticipants nests a list element with one child per participant. InitfromXmlInternal
 * reads the header and the id, then GetConfParticipants rebuilds the collection from those
 * children. The two helpers must agree on element names, and user ids are read back as decimals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    [Serializable()]
    public class GetFarSideConfParticipantsResp : BaseMessage< GetFarSideConfParticipantsResp >
    {
        public Int32 _conferenceId;
        /// <summary>
        /// Init stores the caller's list reference, so later changes the caller makes to that list
        /// show up in the next GetXml.
        /// </summary>
        public List< ConfParticipant > _cpCol;

        #region Construction/Destructor/Init

        public GetFarSideConfParticipantsResp ()
        {
            CommandId = DraneRenRemoteCmd.GetFarSideConfParticipantsRespCmd;

            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;

            _conferenceId = 0;
            _cpCol = new List< ConfParticipant > ();
        }

        public void Init (ApplicationEndpoint sourceEndpoint,
                    ApplicationEndpoint destinationEndpoint,
                    DraneRenRemoteCmdResult statusResultId,
                    Int32 conferenceId,
                    List< ConfParticipant > cpCol)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;

            // Unlike the request types, this Init takes the status from the caller.
            StatusResultId = statusResultId;
            _conferenceId = conferenceId;
            _cpCol = cpCol;
        }

        #endregion    // end Construction/Destructor/Init

        #region RemoteMessage methods

        public override Byte[] GetTransportByteStream ()
        {
            return (GetByteStream (this));
        }

        /// <summary>
        /// Emits one list element even for a null or empty collection, so the reader always finds a
        /// list node. For two participants the list gets two participant children, each holding
        /// user id, user name and institution name elements.
        /// </summary>
        void AddConfParticipants (ref XmlDocument doc, ref XmlNode commandNode)
        {
            var list = doc.CreateElement (X_LIST);

            if (_cpCol != null && _cpCol.Count > 0)
            {
                foreach (var cp in _cpCol)
                {
                    var el = doc.CreateElement (X_CONFPARTICIPANT);

                    var tag1 = doc.CreateElement (X_USERID);
                    // The user id is written through ToString and read back with
                    // GetXmlValueDecimal.
                    tag1.AppendChild (doc.CreateTextNode (cp._userId.ToString ()));
                    el.AppendChild (tag1);

                    var tag2 = doc.CreateElement (X_USERNAME);
                    tag2.AppendChild (doc.CreateTextNode (cp._userName));
                    el.AppendChild (tag2);

                    var tag3 = doc.CreateElement (X_INSTNAME);
                    tag3.AppendChild (doc.CreateTextNode (cp._institutionName));
                    el.AppendChild (tag3);

                    list.AppendChild (el);
                }
            }

            commandNode.AppendChild (list);
        }

        void GetConfParticipants (ref XElement abstracts)
        {
            // Replaces the collection with a fresh list, so parsing never appends to stale
            // entries.
            _cpCol = null;
            _cpCol = new List< ConfParticipant > ();

            // Element returns null when there is no list child, and the Elements call on null then
            // throws, which the caller's catch turns into a Fail message.
            XElement list = abstracts.Element (X_LIST);
            var elements = from el in list.Elements (X_CONFPARTICIPANT) select el;

            ConfParticipant cp;
            foreach (XElement el in elements)
            {
                cp = new ConfParticipant ();
                cp._userId = GetXmlValueDecimal (el, X_USERID);
                cp._userName = GetXmlValueString (el, X_USERNAME);
                cp._institutionName = GetXmlValueString (el, X_INSTNAME);

                _cpCol.Add (cp);
            }
        }

        public override Byte[] GetXml ()
        {
            Byte[] buf = null;

            XmlDocument doc = null;
            XmlNode docNode = null;

            try
            {
                CreateInitialXml (ref doc, ref docNode);

                AddXmlElementLevel2 (ref doc, ref docNode, X_COMMAND_ID, CommandId2Str ());
                AddXmlElementLevel2 (ref doc, ref docNode, X_STATUS, StatusResultId2Str ());

                AddXmlElementLevel2 (ref doc, ref docNode, X_CONFERENCEID, _conferenceId);

                // The participant list is written last, after the conference id.
                AddConfParticipants (ref doc, ref docNode);

                buf = XmlDocument2ByteArray (doc);
            }
            catch
            {
                buf = null;
            }

            return (buf);
        }

        protected override void InitfromXmlInternal (XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.GetFarSideConfParticipantsRespCmd)
                {
                    Int32 tempshort = GetXmlValueInt (abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult) tempshort;

                    _conferenceId = GetXmlValueInt (abstracts, X_CONFERENCEID);

                    // Participants are parsed from the list child of the same element that holds
                    // the header values.
                    GetConfParticipants (ref abstracts);
                }
                else
                {
                    Init (ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                Init (ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
        #endregion      // end RemoteMessage methods

    }
}
