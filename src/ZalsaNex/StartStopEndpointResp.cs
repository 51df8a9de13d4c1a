using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.Xml.Schema;

namespace ZalsaNex
{
    /* We need to pass this information:

    Who are we and who do we want to talk to (source and destination above)
    What command are we trying to send?
    Are we just sending this out (CmdResult will be NoStatus) or is this a response
        for a command (result will be Success or Fail)
    If it is a response is there error information?
    What is the actual command data that we want to send.
     */

    [Serializable]
    public class StartStopEndpointResp : BaseMessage<StartStopEndpointResp>
    {
        public ApplicationEndpoint _appEndpoint;
        public EndpointStartStopAction _action;
        /// <summary>
        /// This holds the outcome of the start or stop itself. It is kept apart from
        /// StatusResultId, the message-level result.
        /// </summary>
        public EndpointStartStopStatus _startStopStatus;

        public StartStopEndpointResp()
            : base()
        {
            CommandId = DraneRenRemoteCmd.StartStopEndpointRespCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            _appEndpoint = ApplicationEndpoint.Unknown;
            _action = EndpointStartStopAction.Unknown;
            // The default is Error, so a response that is built but never filled in reports
            // failure, not success.
            _startStopStatus = EndpointStartStopStatus.Error;
        }

        /// <summary>
        /// The caller supplies the result, so responses do not force NoStatus. Endpoint and action
        /// are carried along with the outcome.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, DraneRenRemoteCmdResult statusResultId, ApplicationEndpoint appEndpoint, EndpointStartStopAction action, EndpointStartStopStatus startStopStatus)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            StatusResultId = statusResultId;
            _appEndpoint = appEndpoint;
            _action = action;
            _startStopStatus = startStopStatus;
        }

        public override byte[] GetTransportByteStream()
        {
            return (GetByteStream(this));
        }

        /// <summary>
        /// Any failure while building returns null instead of throwing.
        /// </summary>
        public override byte[] GetXml()
        {
            byte[] xmlbytes = null;
            XmlDocument monitorParamXml = null;
            XmlNode monitorParamRoot = null;

            try
            {
                // must create the first two levels
                CreateInitialXml(ref monitorParamXml, ref monitorParamRoot);

                AddXmlElementLevel2(ref monitorParamXml, ref monitorParamRoot, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref monitorParamXml, ref monitorParamRoot, X_STATUS, StatusResultId2Str());
                // All three enums go out as integers, so both ends must share the same numbering.
                AddXmlElementLevel2(ref monitorParamXml, ref monitorParamRoot, X_ENDPOINT, (int)_appEndpoint);
                AddXmlElementLevel2(ref monitorParamXml, ref monitorParamRoot, X_ACTION, (int)_action);
                AddXmlElementLevel2(ref monitorParamXml, ref monitorParamRoot, X_SSSTATUS, (int)_startStopStatus);

                // finally convert it all to a byte array
                xmlbytes = XmlDocument2ByteArray(monitorParamXml);

            }
            catch
            {
                xmlbytes = null;
            }

            return xmlbytes;
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;
                // CommandId keeps the received id even when it does not match.
                if (CommandId == DraneRenRemoteCmd.StartStopEndpointRespCmd)
                {
                    int s = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)s;

                    // These casts accept any integer, including values with no defined member.
                    _appEndpoint = (ApplicationEndpoint)GetXmlValueInt(abstracts, X_ENDPOINT);
                    _action = (EndpointStartStopAction)GetXmlValueInt(abstracts, X_ACTION);
                    _startStopStatus = (EndpointStartStopStatus)GetXmlValueInt(abstracts, X_SSSTATUS);
                }
                else
                {
                    // A wrong command id falls back to Unknown endpoints with a Fail result.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail); ;
                }
            }
            catch
            {
                // A missing or unreadable element gets the same Fail fallback.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail); ;
            }

        }
    }
}
