/*
 * Carries a request to start video between two clients, with a caller flag and the caller and
 * callee ids, and moves it to and from XML. A sender uses the constructor and Init, then GetXml
 * writes the command id, the status and the three video fields as second-level elements under one
 * root. On receipt, InitfromXmlInternal reads the same element names back, but only when the
 * incoming command id is StartVideoReqCmd. A mismatch or any exception during the parse leaves the
 * message with a Fail status rather than throwing.
 */
using System;
using System.Xml;

namespace ZalsaNex
{
//This message starts the video stream between clients
    [Serializable]
    public class StartVideoReq : BaseMessage<StartVideoReq>
    {
        /// <summary>
        /// Copied unchanged into and out of the X_ISCALLER element and defaults to false, so an
        /// instance that is never given Init sends false.
        /// </summary>
        public bool _isCaller;
        public string _callerId;
        public string _calleeId;


        /// <summary>
        /// The ids start as empty strings rather than null, so a message built only by this
        /// constructor still has a value for every field that GetXml writes.
        /// </summary>
        public StartVideoReq()
        {
            CommandId = DraneRenRemoteCmd.StartVideoReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            _isCaller = false;
            _callerId = "";
            _calleeId = "";
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, bool isCaller, string callerId, string calleeId)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            _isCaller = isCaller;
            _callerId = callerId;
            _calleeId = calleeId;
            // Resets the status to NoStatus, so a reused instance does not send a status left over
            // from an earlier parse.
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        /// <summary>
        ///     Returns the serialized byte stream for the outgoing message
        /// </summary>
        /// <returns></returns>
        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        /// <summary>
        /// Builds the outgoing XML in a fixed order. Any failure returns null instead of throwing,
        /// so callers have to check the result.
        /// </summary>
        public override byte[] GetXml()
        {
            byte[] retval = null;
            XmlDocument messageInXml = null;
            XmlNode rootNode = null;
            try
            {
                CreateInitialXml(ref messageInXml, ref rootNode);
                AddXmlElementLevel2(ref messageInXml, ref rootNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref messageInXml, ref rootNode, X_STATUS, StatusResultId2Str());
                AddXmlElementLevel2(ref messageInXml, ref rootNode, X_ISCALLER, _isCaller);
                AddXmlElementLevel2(ref messageInXml, ref rootNode, X_CALLERID, _callerId);
                AddXmlElementLevel2(ref messageInXml, ref rootNode, X_CALLEEID, _calleeId);
                
                retval = XmlDocument2ByteArray(messageInXml);
            }
            catch
            {
                retval = null;
            }
            return retval;
        }

        /// <summary>
        /// The ids are taken as read. The status integer is cast without checking that it names a
        /// defined DraneRenRemoteCmdResult member. If an exception occurs partway through, the
        /// fields already read keep their new values, and the catch then applies the Fail status.
        /// </summary>
        protected override void InitfromXmlInternal(System.Xml.Linq.XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;
                if (CommandId == DraneRenRemoteCmd.StartVideoReqCmd)
                {
                    int status = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)status;
                    _isCaller = GetXmlValueBool(abstracts, X_ISCALLER);
                    _callerId = GetXmlValueString(abstracts, X_CALLERID);
                    _calleeId = GetXmlValueString(abstracts, X_CALLEEID);
                }

                else
                {
                    // This three-argument call resolves to the Init inherited from the base class.
                    // The five-argument Init declared above does not take a status.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
