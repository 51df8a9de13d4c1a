/*
 * Asks the receiver to terminate one application endpoint, named by _appEndpoint. This is separate
 * from the source and destination endpoints that address the message itself. GetXml writes the
 * command id, the status and the endpoint as its integer value. InitfromXmlInternal reads the
 * status and casts the integer back to ApplicationEndpoint when the command id matches. A mismatch
 * or any exception marks the message Fail through base.Init.
 */
using System;
using System.Xml;

namespace ZalsaNex
{
    [Serializable]
    public class TerminateApplicationEndpointReq : BaseMessage<TerminateApplicationEndpointReq>
    {
        /// <summary>
        /// The endpoint to terminate, not the sender or the receiver. It travels as an int in
        /// X_ENDPOINT and defaults to Unknown.
        /// </summary>
        public ApplicationEndpoint _appEndpoint;


        public TerminateApplicationEndpointReq()
        {
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            CommandId = DraneRenRemoteCmd.TerminateApplicationEndpointReqCmd;
            _appEndpoint = ApplicationEndpoint.Unknown;
        }

        //used as part of the serialization
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, ApplicationEndpoint appEndpoint)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            _appEndpoint = appEndpoint;
            // An outgoing request always starts at NoStatus, whatever the instance held before.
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
                // Cast to int so the element holds the numeric enum value; the reader casts it
                // back the same way.
                AddXmlElementLevel2(ref messageInXml, ref rootNode, X_ENDPOINT, (int)_appEndpoint);

                retval = XmlDocument2ByteArray(messageInXml);
            }
            catch
            {
                retval = null;
            }
            return retval;
        }

        protected override void InitfromXmlInternal(System.Xml.Linq.XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;
                if (CommandId == DraneRenRemoteCmd.TerminateApplicationEndpointReqCmd)
                {
                    int status = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)status;
                    // Any integer is accepted. One that names no ApplicationEndpoint member
                    // becomes an unnamed enum value rather than an error.
                    _appEndpoint = (ApplicationEndpoint)GetXmlValueInt(abstracts, X_ENDPOINT);
                }
                else
                {
                    // The explicit base. selects the inherited three-argument Init, which sets
                    // Unknown endpoints and a Fail status.
                    base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
