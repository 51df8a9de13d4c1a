/*
 * Starts a call by carrying, for both caller and callee, a user name, an inst name and a decimal
 * user id, plus a conference id, as an XML message under CallReqCmd. Init fills all seven values
 * with a NoStatus result. GetXml writes them after the command id and status, and
 * InitfromXmlInternal reads each one back under the same tag constant. If the command does not
 * match or any read throws, the message is marked Fail through the three-argument Init overload
 * instead.
 */
using System;
using System.Xml;
using System.Xml.Linq;


namespace ZalsaNex
{
    // all messages MUST derive from BaseMessage using their own type
    [Serializable]
    public class CallReq : BaseMessage<CallReq>
    {
        /// <summary>
        /// Caller and callee each have a name, an inst name and an id. The strings start empty
        /// rather than null, so a default instance serializes without null text.
        /// </summary>
        public String _CallerUserName;
        public String _CallerInstName;
        public decimal _CallerUserId;
        public String _CalleeUserName;
        public String _CalleeInstName;
        public decimal _CalleeUserId;
       // ReSharper disable once InconsistentNaming
       public int _conferenceId; 

        public CallReq()
        {
            CommandId = DraneRenRemoteCmd.CallReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            _CallerUserName = "";
            _CallerInstName = "";
            _CallerUserId = 0;
            _CalleeUserName = "";
            _CalleeInstName = "";
            _CalleeUserId = 0;
            _conferenceId = 0;
        }

        /// <summary>
        /// Arguments run caller first, then callee, then conference; swapping the two groups would
        /// silently swap the parties, since every slot but the last is a same-typed string or
        /// decimal. StatusResultId ends at NoStatus.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
                        String callerUserName, String callerInstName, decimal callerUserId, String calleeUserName,
                        String calleeInstName, decimal calleeUserId, int conferenceId)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            _CallerUserName = callerUserName;
            _CallerInstName = callerInstName;
            _CallerUserId = callerUserId;
            _CalleeUserName = calleeUserName;
            _CalleeInstName = calleeInstName;
            _CalleeUserId = calleeUserId;
            _conferenceId = conferenceId;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        public override Byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        /// <summary>
        /// Writes command id and status, then the seven payload tags. Any exception returns null,
        /// so a caller must test for null before sending.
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
                // String fields go through the string overload and come back through
                // GetXmlValueString. Both directions must use the same tag constant for a field to
                // survive the round trip.
                AddXmlElementLevel2(ref xmldoc, ref xmlNode, X_CALLERUSERNAME, _CallerUserName);
                AddXmlElementLevel2(ref xmldoc, ref xmlNode, X_CALLER_INSTNAME, _CallerInstName);
                // Ids use the decimal overload, matching GetXmlValueDecimal on the reading side.
                AddXmlElementLevel2(ref xmldoc, ref xmlNode, X_CALLERUSERID, _CallerUserId);
                AddXmlElementLevel2(ref xmldoc, ref xmlNode, X_CALLEE_USERNAME, _CalleeUserName);
                AddXmlElementLevel2(ref xmldoc, ref xmlNode, X_CALLEE_INSTNAME, _CalleeInstName);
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
        /// Stores the received cmd and parses the payload only for CallReqCmd.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;
                if (CommandId == DraneRenRemoteCmd.CallReqCmd)
                {
                    // The status is read as an int and cast to the enum unchecked.
                    var statusTemp = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusTemp;
                    // The order of reads mirrors GetXml, but each value is fetched by its own tag
                    // constant.
                    _CallerUserName = GetXmlValueString(abstracts, X_CALLERUSERNAME);
                    _CallerInstName = GetXmlValueString(abstracts, X_CALLER_INSTNAME);
                    _CallerUserId = GetXmlValueDecimal(abstracts, X_CALLERUSERID);
                    _CalleeUserName = GetXmlValueString(abstracts, X_CALLEE_USERNAME);
                    _CalleeInstName = GetXmlValueString(abstracts, X_CALLEE_INSTNAME);
                    _CalleeUserId = GetXmlValueDecimal(abstracts, X_CALLEEUSERID);
                    _conferenceId = GetXmlValueInt(abstracts, X_CONFERENCEID);
                }
                else
                {
                    // Any other command is not parsed and is marked Fail with unknown endpoints.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // Reached on any exception from the seven reads. Fields set before the failure
                // remain as set by this method.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
