namespace ZalsaNex
{
    using System;
    using System.Xml;
    using System.Xml.Linq;

    /// <summary>
    /// The LogoffResp message reports the result of a logoff request.
    /// Information contained in the LogoffResp message:
    ///     1. SourceEndPoint
    ///     2. DestinationEndPoint
    ///     3. CommandId
    ///     4. StatusResult
    /// </summary>
    [Serializable]
    public class LogoffResp : BaseMessage<LogoffResp>
    {

        ///----------------------------------------------------------------------
        //////////////////////////     CONSTRUCTORS     ////////////////////////
        ///----------------------------------------------------------------------
        public LogoffResp() : base()
        {
            // This response has no payload beyond the status. Endpoints stay Unknown until Init is
            // called.
            CommandId = DraneRenRemoteCmd.LogoffRespCmd;
            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
                         DraneRenRemoteCmdResult statusResultId)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            // Unlike the request, the caller supplies the status, which is the only result this
            // message reports.
            StatusResultId = statusResultId;
        }

        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        ///----------------------------------------------------------------------
        ////////////////////////////    Xml METHODS    ///////////////////////////
        ///----------------------------------------------------------------------

        public override byte[] GetXml()
        {
            byte[] retVal = null;
            XmlDocument doc = null;
            XmlNode root = null;

            try
            {
                // Create the root node.
                CreateInitialXml(ref doc, ref root);


                // Add the Command ID to the Xml
                AddXmlElementLevel2(ref doc, ref root, X_COMMAND_ID, CommandId2Str());


                // Add the status information.
                AddXmlElementLevel2(ref doc, ref root, X_STATUS, StatusResultId2Str());

                retVal = XmlDocument2ByteArray(doc);
            }
            catch
            {
                // Any exception while building the document yields null.
                retVal = null;
            }

            return retVal;
        }

        /// <summary>
        /// This method will initialize a logoff response command from the passed XML.
        /// It should be very similar to the other protocol messages.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // CommandId is stored before the check, so a mismatched message keeps the id it
                // was received with.
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.LogoffRespCmd)
                {
                    // STATUS
                    int tempId = GetXmlValueInt(abstracts, X_STATUS);
                    // This is an unchecked cast, so any integer is accepted as a status.
                    StatusResultId = (DraneRenRemoteCmdResult)tempId;


                }
                else
                {
                    // This call binds to the class's own three-parameter Init, whose signature
                    // matches, and sets Unknown endpoints and Fail directly.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown,
                        DraneRenRemoteCmdResult.Fail);
                }

            }
            catch
            {
                // The same own Init is used here. Any exception from the status read ends with
                // Unknown endpoints and Fail.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown,
                    DraneRenRemoteCmdResult.Fail);
            }

        }
    }
}
