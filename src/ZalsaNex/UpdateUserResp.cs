/*
 * Carries the reply to a user update: the status result plus a failure reason that defaults to
 * UnknownError. GetXml writes the command id, the status and the reason as its integer value.
 * InitfromXmlInternal reads the same three back and, on a command mismatch or any exception,
 * resets to Fail with UnknownError. GetTransportByteStream uses the base byte stream instead of
 * XML.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Runtime.Serialization.Formatters.Binary;

namespace ZalsaNex
{
    [Serializable()]
    public class UpdateUserResp : BaseMessage<UpdateUserResp>
    {
        public UpdateUserResp() : base()
        {
            base.CommandId = DraneRenRemoteCmd.UpdateUserRespCmd;
            base.SourceEndpoint = ApplicationEndpoint.Unknown;
            base.DestinationEndpoint = ApplicationEndpoint.Unknown;
            _failureStatus = UpdateUserFailureEnum.UnknownError;
        }
        /// <summary>
        /// failureStatus is optional, so callers that pass only a status get UnknownError as the
        /// reason, even on success.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, 
           DraneRenRemoteCmdResult statusResultId, UpdateUserFailureEnum failureStatus = UpdateUserFailureEnum.UnknownError)
        {
            base.SourceEndpoint = sourceEndpoint;
            base.DestinationEndpoint = destinationEndpoint;
            base.StatusResultId = statusResultId;
            _failureStatus = failureStatus;
        }
        public override byte[] GetTransportByteStream()
        {
            return base.GetByteStream(this);
        }
        /// <summary>
        /// Writes the enum as its integer text, not its name, so the cast in InitfromXmlInternal
        /// gets the same value back.
        /// </summary>
        private string UpdateUserFailureStatus2Str(UpdateUserFailureEnum updateUserFailure)
        {
            string failure = ((int)updateUserFailure).ToString();

            return failure;
        }
        public override byte[] GetXml()
        {
            byte[] buffer = null;
            XmlDocument doc = null;
            XmlNode commandnode = null;

            try
            {
                CreateInitialXml(ref doc, ref commandnode);
                AddXmlElementLevel2(ref doc, ref commandnode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref doc, ref commandnode, X_STATUS, StatusResultId2Str());
                AddXmlElementLevel2(ref doc, ref commandnode, X_FAILURESTATUS, UpdateUserFailureStatus2Str(_failureStatus));
                buffer = XmlDocument2ByteArray(doc);
            }
            catch
            {
                buffer = null;
            }
            return buffer;
        }
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // CommandId takes the received cmd before the check, so after a mismatch it holds
                // that cmd, not UpdateUserRespCmd.
                CommandId = cmd;
                if (CommandId == DraneRenRemoteCmd.UpdateUserRespCmd)
                {
                    int stat = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)stat;

                    // The integer is cast straight to the enum, so a value with no named member is
                    // kept as is.
                    _failureStatus = (UpdateUserFailureEnum)GetXmlValueInt(abstracts, X_FAILURESTATUS);
                }
                else
                {
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail, 
                           UpdateUserFailureEnum.UnknownError);
                }
            }
            catch
            {
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail, 
                      UpdateUserFailureEnum.UnknownError);
            }
        }
        public UpdateUserFailureEnum _failureStatus;
    }
}
