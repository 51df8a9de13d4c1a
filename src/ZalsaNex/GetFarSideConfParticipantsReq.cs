/*
 * Builds and parses a request message carrying a single conference id. Init sets the endpoints and
 * the id and clears the status to NoStatus. GetXml writes the command id, the status and the id.
 * InitfromXmlInternal restores the status and the id when the command id matches, and otherwise
 * marks the message Fail.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    [Serializable()]
    public class GetFarSideConfParticipantsReq : BaseMessage< GetFarSideConfParticipantsReq >
    {
        /// <summary>
        /// Sent under X_CONFERENCEID; it stays 0 until Init or parsing sets it.
        /// </summary>
        public Int32 _conferenceId;

        #region Construction/Destructor/Init

        public GetFarSideConfParticipantsReq ()
        {
            CommandId = DraneRenRemoteCmd.GetFarSideConfParticipantsReqCmd;

            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;

            _conferenceId = 0;
        }

        public void Init (ApplicationEndpoint sourceEndpoint,
                    ApplicationEndpoint destinationEndpoint,
                    Int32 conferenceId)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;

            _conferenceId = conferenceId;

            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        #endregion    // end Construction/Destructor/Init

        #region RemoteMessage methods

        public override Byte[] GetTransportByteStream ()
        {
            return (GetByteStream (this));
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

                // The id goes through the integer overload of AddXmlElementLevel2 rather than as a
                // preformatted string.
                AddXmlElementLevel2 (ref doc, ref docNode, X_CONFERENCEID, _conferenceId);

                buf = XmlDocument2ByteArray (doc);
            }
            catch
            {
                // Returns null instead of a partial buffer when building fails.
                buf = null;
            }

            return (buf);
        }

        protected override void InitfromXmlInternal (XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.GetFarSideConfParticipantsReqCmd)
                {
                    Int32 tempshort = GetXmlValueInt (abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult) tempshort;

                    // If this read throws, the catch below marks the message Fail.
                    _conferenceId = GetXmlValueInt (abstracts, X_CONFERENCEID);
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
