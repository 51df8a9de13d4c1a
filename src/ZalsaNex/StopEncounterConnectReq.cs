/*
 * Carries a request to stop an encounter connection that has no payload: only the command id and
 * the status travel in the XML. The constructor fixes the command id and Init sets the endpoints
 * and clears the status. GetXml writes the two elements and returns null on failure.
 * InitfromXmlInternal reads the status back only when the command id matches, and otherwise marks
 * the message Fail.
 */
using System;
using System.Xml;

namespace ZalsaNex
{
    [Serializable]
    public class StopEncounterConnectReq : BaseMessage<StopEncounterConnectReq>
    {
        public StopEncounterConnectReq()
        {
        CommandId = DraneRenRemoteCmd.StopEncounterConnectReqCmd;
        SourceEndpoint = ApplicationEndpoint.Unknown;
        DestinationEndpoint = ApplicationEndpoint.Unknown;
        }

        //used as part of the serialization
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            // Clearing the status keeps a message built for sending at NoStatus, even if the same
            // instance was parsed before.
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
        /// Returns null rather than throwing if creating or serialising the document fails.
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
                // The status is the only element read, matching the two elements that GetXml
                // writes.
                if (CommandId == DraneRenRemoteCmd.StopEncounterConnectReqCmd)
                {
                    int status = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)status;
                }
                else
                {
                    // Calls the inherited three-argument Init. The two-argument Init declared here
                    // would set NoStatus, not Fail.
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
