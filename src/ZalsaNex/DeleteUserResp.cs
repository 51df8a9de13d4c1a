/*
 * Carries the server's reply to a delete-user request as a message that converts to and from XML.
 * The constructor presets the command id, unknown endpoints and an UnknownError failure status.
 * Init fills in the real endpoints, result and failure reason before sending. GetXml writes the
 * command id, status and failure status as child elements, with the failure status as its integer
 * value. InitfromXmlInternal reads the same elements back, and falls back to a Fail result with
 * unknown endpoints when the command does not match or reading throws.
 */
using System;
using System.Xml.Linq;
using System.Xml;

namespace ZalsaNex
{
    /// <summary>
    /// Who sends:      DraneRenServer -> Client
    /// When sent:      In response to the client's request to delete a user from the local cache
    /// Expects Response: No, client does not send data back, just the DraneRenRemote CommandId
    /// </summary>
    [Serializable]
    public class DeleteUserResp : BaseMessage<DeleteUserResp>
    {
        /// <summary>
        /// Failure reason sent alongside StatusResultId. It travels as the enum's integer value, so
        /// both ends must number the enum the same way for the cast on receipt to give the same
        /// member.
        /// </summary>
        public DeleteUserFailureEnum _failureStatus;

        public DeleteUserResp()
        {
            CommandId = DraneRenRemoteCmd.DeleteUserRespCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            _failureStatus = DeleteUserFailureEnum.UnknownError;
        }

        /// <summary>
        /// failureStatus is optional, so a three-argument call, including the fallbacks in
        /// InitfromXmlInternal, stores UnknownError.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint,
                         ApplicationEndpoint destinationEndpoint,
                         DraneRenRemoteCmdResult statusResultId,
                         DeleteUserFailureEnum failureStatus = DeleteUserFailureEnum.UnknownError)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            StatusResultId = statusResultId;
            _failureStatus = failureStatus;
        }

        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        /// <summary>
        /// Formats the enum's underlying integer in decimal: a member whose value is 2 is written
        /// as "2". InitfromXmlInternal turns it back into the enum with GetXmlValueInt and a cast.
        /// </summary>
        private string DeleteUserFailureStatus2Str(DeleteUserFailureEnum deleteUserFailure)
        {
            string s = "";
            s = String.Format("{0}", ((Int32)deleteUserFailure).ToString());

            return s;
        }

        public override byte[] GetXml()
        {

            byte[] ans = null;
            XmlDocument mainDoc = null;
            XmlNode rootNode = null;

            // Any exception while building or converting the document is swallowed and null is
            // returned, so callers must check the result for null rather than catch.
            try
            {
                CreateInitialXml(ref mainDoc, ref rootNode);

                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_STATUS, StatusResultId2Str());
                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_FAILURESTATUS, DeleteUserFailureStatus2Str(_failureStatus));

                ans = XmlDocument2ByteArray(mainDoc);
            }
            catch
            {
                ans = null;
            }
            return ans;
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // The received command id is stored before the check, so a mismatched message
                // keeps that id while the else branch marks it failed; Init does not touch
                // CommandId.
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.DeleteUserRespCmd)
                {
                    int iStatusID = 0;
                    iStatusID = GetXmlValueInt(abstracts, X_STATUS);
                    // The cast accepts any integer, so a status number with no named member is
                    // kept as it is rather than rejected.
                    StatusResultId = (DraneRenRemoteCmdResult)iStatusID;
                    _failureStatus = (DeleteUserFailureEnum)GetXmlValueInt(abstracts, X_FAILURESTATUS);
                }
                else
                {
                    // A different command id means the elements are not this message's. Nothing is
                    // read, and the object is set to unknown endpoints, Fail and UnknownError.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail, DeleteUserFailureEnum.UnknownError);
                }
            }
            catch
            {
                // Overload resolution picks this class's Init with its default, so a read error
                // also leaves UnknownError, Fail and unknown endpoints.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
