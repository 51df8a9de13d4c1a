namespace ZalsaNex
{
    using System;
    using System.Xml;
    using System.Xml.Linq;

    /// <summary>
    /// The LogoffReq message contains the session credentials used when logging off from the
    /// CpMgmt host for the given source of this command.
    /// Information contained in the LogoffReq message:
    ///     1. SourceEndPoint
    ///     2. DestinationEndPoint
    ///     3. CommandId
    ///     4. StatusResult
    ///     5. Session Token
    /// </summary>
    [Serializable]
    public class LogoffReq : BaseMessage<LogoffReq>
    {
        /// <summary>
        /// The token stays Guid.Empty until Init or InitfromXmlInternal sets it.
        /// </summary>
        public Guid		_SessionToken;

        ///----------------------------------------------------------------------
        //////////////////////////     CONSTRUCTORS     ////////////////////////
        ///----------------------------------------------------------------------
        public LogoffReq() : base()
        {
            CommandId = DraneRenRemoteCmd.LogoffReqCmd;
            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
            _SessionToken = Guid.Empty;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
                         Guid sessionToken)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            // A request has no result yet, so Init resets the status to NoStatus alongside the
            // token.
            _SessionToken = sessionToken;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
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

                // Add the Session Token.
                AddXmlElementLevel2(ref doc, ref root, X_TOKEN, _SessionToken.ToString());

                retVal = XmlDocument2ByteArray(doc);
            }
            catch
            {
                // Any exception while building the document yields null, so callers must check
                // before sending.
                retVal = null;
            }

            return retVal;
        }

        /// <summary>
        /// This method will initialize a logoff request command from the passed XML.
        /// It should be very similar to the other protocol messages.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // CommandId is stored before the check, so a mismatched message keeps the id it
                // was received with.
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.LogoffReqCmd)
                {
                    // STATUS
                    int tempId = GetXmlValueInt(abstracts, X_STATUS);
                    // This is an unchecked cast, so an undefined integer is kept as an enum value.
                    StatusResultId = (DraneRenRemoteCmdResult)tempId;

                    // TOKEN
                    _SessionToken = GetXmlValueGuid(abstracts, X_TOKEN);
                }
                else
                {
                    // base. is written out because this class declares its own three-parameter
                    // Init taking a Guid. The call passes Unknown endpoints and Fail.
                    base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown,
                        DraneRenRemoteCmdResult.Fail);
                }

            }
            catch
            {
                // Any exception ends here, including one from the token read after the status was
                // already assigned, with Unknown endpoints and Fail passed to the base Init.
                base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown,
                    DraneRenRemoteCmdResult.Fail);
            }

        }
    }
}
