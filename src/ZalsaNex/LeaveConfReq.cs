namespace ZalsaNex
{
    using System;
    using System.Xml;
    using System.Xml.Linq;

    /// <summary>
    /// The LeaveConfReq messages are sent from the Mercury clients to the MgmtService when an admin has
    /// requested to leave the current conference.
    /// This causes the MgmtService to end the session with all the participating clients.
    /// Information contained in the LeaveConfReq message:
    ///  1. SourceEndPoint
    ///  2. DestinationEndPoint
    ///  3. CommandId
    ///  4. StatusResult
    /// </summary>
    [Serializable]
    public class LeaveConfReq : BaseMessage<LeaveConfReq>
    {
        ///----------------------------------------------------------------------
        //////////////////////////     CONSTRUCTORS     ////////////////////////
        ///----------------------------------------------------------------------
        public LeaveConfReq() : base()
        {
            // Endpoints stay Unknown until Init is called, so a request built only by the
            // constructor has no real source or destination.
            CommandId = DraneRenRemoteCmd.LeaveConfReqCmd;
            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;

            // A request carries no result yet, so Init resets the status to NoStatus. GetXml still
            // writes it.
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

                retVal = XmlDocument2ByteArray(doc);
            }
            catch
            {
                // Any exception while building the XML is swallowed and null is returned. Callers
                // must check for null before sending.
                retVal = null;
            }

            return retVal;
        }

        /// <summary>
        /// This method will initialize a leave conference request command from the passed XML.
        /// Actually, the leave conference request command does not contain all the property objects and only a few
        /// will actually be altered.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {

                // CommandId is stored before the check, so on a mismatch the object keeps the
                // received id rather than LeaveConfReqCmd.
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.LeaveConfReqCmd)
                {
                    

                    int tempId = GetXmlValueInt(abstracts, X_STATUS);
                    // The integer is cast to the enum without a range check, so an unknown number
                    // is kept as an undefined enum value.
                    StatusResultId = (DraneRenRemoteCmdResult)tempId;
                }
                else
                {
                    // This three-argument Init is not the two-endpoint overload declared above. It
                    // is given Unknown endpoints and Fail.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown,
                         DraneRenRemoteCmdResult.Fail);
                }


            }
            catch
            {
                // Any exception from the status read ends here with the same Unknown endpoints and
                // Fail as a mismatched command.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown,
                     DraneRenRemoteCmdResult.Fail);
            }

        }
    }
}
