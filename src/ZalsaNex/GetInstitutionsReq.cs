/*
 * Parameterless request message whose XML holds only the command id and status, so it carries no
 * data beyond its type and endpoints. A sender calls Init to set the endpoints, then GetXml or
 * GetTransportByteStream; on receipt InitfromXmlInternal restores only the status, and only when
 * the command id matches.
 */
using System;
using System.Xml;
using System.Xml.Linq;


namespace ZalsaNex
{
    [Serializable]
    public class GetInstitutionsReq: BaseMessage<GetInstitutionsReq>
    {
        #region Default Constructor  -------------------------------------------------------------------------------------

        /// <summary>
        /// The command id is fixed at construction; Init leaves it alone.
        /// </summary>
        public GetInstitutionsReq() : base()
        {
            CommandId = DraneRenRemoteCmd.GetInstitutionsReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
        }

        #endregion

        #region Init Methods  --------------------------------------------------------------------------------------------
        /// <summary>
        /// Sets the endpoints and resets the status to NoStatus, since a request carries no result.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        #endregion

        #region Serialization Method - Tcp Communications -----------------------------------------------------------------
        public override Byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }
        #endregion

        #region GetXml  --------------------------------------------------------------------------------------------------
        /// <summary>
        /// Returns the XML bytes, or null if any step throws.
        /// </summary>
        public override Byte[] GetXml()
        {
            Byte[] bytes = null;
            XmlDocument doc = null;
            XmlNode commandNode = null;
            try
            {
                CreateInitialXml(ref doc, ref commandNode);

                AddXmlElementLevel2(ref doc, ref commandNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref doc, ref commandNode, X_STATUS, StatusResultId2Str());

                bytes = XmlDocument2ByteArray(doc);
            }
            catch
            {
                bytes = null;
            }
            return bytes;
        }
        #endregion

        #region Init From GetXml -----------------------------------------------------------------------------------------

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;
                // A different command id skips the status read and falls back to the inherited
                // three-argument Init with Fail; the two-argument Init declared here cannot take
                // that call.
                if (CommandId == DraneRenRemoteCmd.GetInstitutionsReqCmd)
                {
                    
                    int status = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)status;
                    
                }
                else
                {
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // An exception from reading the status also marks the message Fail with Unknown
                // endpoints.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
        #endregion
    }
}
