/*
 * Notifies that a call has ended, carrying the caller and callee user ids and the conference id as
 * an XML message under CallEndNotifCmd. Init sets them with a NoStatus result, and GetXml writes
 * command, status and the three ids. InitfromXmlInternal reads those tags back, and a wrong
 * command or a read error leaves the message marked Fail.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    [Serializable]
    public class CallEndNotif : BaseMessage<CallEndNotif>
    {
        /// <summary>
        /// Decimal ids, read back with GetXmlValueDecimal.
        /// </summary>
        public decimal _CallerUserId;
        public decimal _CalleeUserId;

        // ReSharper disable once InconsistentNaming
        public int _conferenceId;

        public CallEndNotif()
        {
            CommandId = DraneRenRemoteCmd.CallEndNotifCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            _CallerUserId = 0;
            _CalleeUserId = 0;
            _conferenceId = 0;
        }

        /// <summary>
        /// Status is set to NoStatus after the ids, so every notification built here starts with no
        /// result.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, decimal callerUserId, decimal calleeUserId, int conferenceId)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;

            _CallerUserId = callerUserId;
            _CalleeUserId = calleeUserId;
            _conferenceId = conferenceId;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        /// <summary>
        /// Returns the serialized document, or null if any step throws. Endpoints are not written
        /// among these elements.
        /// </summary>
        public override byte[] GetXml()
        {
            Byte[] bytereturn = null;
            XmlDocument xmldoc = null;
            XmlNode xmlNode = null;

            try
            {
                CreateInitialXml(ref xmldoc, ref xmlNode);
                AddXmlElementLevel2(ref xmldoc, ref xmlNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref xmldoc, ref xmlNode, X_STATUS, StatusResultId2Str());
                AddXmlElementLevel2(ref xmldoc, ref xmlNode, X_CALLERUSERID, _CallerUserId);                
                AddXmlElementLevel2(ref xmldoc, ref xmlNode, X_CALLEEUSERID, _CalleeUserId);                
                AddXmlElementLevel2(ref xmldoc, ref xmlNode, X_CONFERENCEID, _conferenceId);
                bytereturn = XmlDocument2ByteArray(xmldoc);
            }
            catch
            {
                bytereturn = null;
            }
            return bytereturn;
        }

        /// <summary>
        /// The incoming command is stored before it is compared, so a rejected message still shows
        /// what type it arrived as.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;
                if (CommandId == DraneRenRemoteCmd.CallEndNotifCmd)
                {
                    // The status tag is parsed as an int and cast straight to the enum, accepting
                    // values outside the defined set.
                    var statusTemp = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult) statusTemp;
                    _CallerUserId = GetXmlValueDecimal(abstracts, X_CALLERUSERID);
                    _CalleeUserId = GetXmlValueDecimal(abstracts, X_CALLEEUSERID);
                    _conferenceId = GetXmlValueInt(abstracts, X_CONFERENCEID);
                }
                else
                {
                    // Any command other than CallEndNotifCmd is not parsed further and is marked
                    // Fail.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // Reaches here on any exception from the reads. Ids already assigned before the
                // failure are not reset by this method.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
