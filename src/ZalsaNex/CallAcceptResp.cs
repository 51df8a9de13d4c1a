/*
 * Answers a call-accept request with the caller and callee user ids, the conference id, the video
 * flag and a result status, carried as XML under CallAcceptRespCmd. Init takes the status from the
 * caller, and GetXml writes it next to the payload tags. InitfromXmlInternal reads the same tags
 * back and falls to a Fail status on a wrong command or any error.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    // all messages MUST derive from BaseMessage using their own type
    [Serializable]
    public class CallAcceptResp : BaseMessage<CallAcceptResp>
    {
        /// <summary>
        /// Decimal ids, written and read with the decimal overloads of the base helpers.
        /// </summary>
        public decimal _CallerUserId;
        public decimal _CalleeUserId;

        // ReSharper disable once InconsistentNaming
        public int _conferenceId;

        public bool _isVideoEnabled; 

        public CallAcceptResp()
        {
            CommandId = DraneRenRemoteCmd.CallAcceptRespCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            _CallerUserId = 0;
            _CalleeUserId = 0;
            _conferenceId = 0;
            _isVideoEnabled = false;
        }

        /// <summary>
        /// Unlike the request, the result status is passed in rather than reset to NoStatus, so the
        /// responder decides what the receiver sees in StatusResultId.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
                        DraneRenRemoteCmdResult statusResultId, decimal callerUserId, decimal calleeUserId, int conferenceId, bool isVideoEnabled)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            StatusResultId = statusResultId;
            _CallerUserId = callerUserId;
            _CalleeUserId = calleeUserId;
            _conferenceId = conferenceId;
            _isVideoEnabled = isVideoEnabled;
        }

        public override Byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        /// <summary>
        /// Writes the command id and status, then four payload tags. Any exception yields null, so
        /// callers must check the result before sending.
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
                // There is no accepted flag in the response; the outcome travels in the status
                // written above.
                AddXmlElementLevel2(ref xmldoc, ref xmlNode, X_ISVIDEOENABLED, _isVideoEnabled);
                bytereturn = XmlDocument2ByteArray(xmldoc);
            }
            catch
            {
                bytereturn = null;
            }
            return bytereturn;
        }

        /// <summary>
        /// The received cmd is stored first. Only CallAcceptRespCmd leads to reading the payload;
        /// any other value is treated as a failure.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;
                if (CommandId == DraneRenRemoteCmd.CallAcceptRespCmd)
                {
                    // Parsed as an int and cast to the result enum unchecked, so an undefined
                    // integer passes through as is.
                    var statusTemp = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult) statusTemp;
                    _CallerUserId = GetXmlValueDecimal(abstracts, X_CALLERUSERID);
                    _CalleeUserId = GetXmlValueDecimal(abstracts, X_CALLEEUSERID);
                    _conferenceId = GetXmlValueInt(abstracts, X_CONFERENCEID);
                    _isVideoEnabled = GetXmlValueBool(abstracts, X_ISVIDEOENABLED);
                }
                else
                {
                    // A wrong message type is marked Fail with unknown endpoints through the
                    // three-argument Init overload.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // Exceptions from any read end here with the same Fail marking. Fields read
                // earlier in the try are left as they are by this method.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
