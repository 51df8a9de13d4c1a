namespace ZalsaNex
{
    using System;
    using System.Xml;
    using System.Xml.Linq;

    /// <summary>
    /// The MercuryStateNotif messages are sent from the Mgmt to Mercury clients 
    /// when his machine states are changed.
    /// Information contained in the StateNotif message:
    /// 
    ///  1. StethescopeEnabled
    /// </summary>
    [Serializable]
    public class MercuryStateNotif : BaseMessage<MercuryStateNotif>
    {
        /// <summary>
        /// The flag is false until Init or a parsed message sets it. Besides the flag, GetXml
        /// writes the command id and status.
        /// </summary>
        public bool _stethescopeEnabled;

        ///----------------------------------------------------------------------
        //////////////////////////     CONSTRUCTORS     ////////////////////////
        ///----------------------------------------------------------------------
        public MercuryStateNotif()
            : base()
        {
            CommandId = DraneRenRemoteCmd.MercuryStateNotifCmd;
            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
            this._stethescopeEnabled = false;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
                         bool stethescopeEnabled)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this._stethescopeEnabled = stethescopeEnabled;

            // Init resets the status to NoStatus, since this notification reports state rather
            // than a result.
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        public override byte[] GetTransportByteStream()
        {

            return GetByteStream(this);


        }

        ///----------------------------------------------------------------------
        ////////////////////////////    Xml METHODS    ///////////////////////////
        ///----------------------------------------------------------------------

        private String DeviceStatus2Str(DeviceStatusEnum deviceStatus)
        {
            return ((int)deviceStatus).ToString();
        }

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

                // Add the Stethoscope Enabled flag.
                AddXmlElementLevel2(ref doc, ref root, X_STETHENABLED, this._stethescopeEnabled);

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
        /// This method will initialize a MercuryStateNotif command from the passed XML.
        /// Actually, the MercuryStateNotif command does not contain all the property objects and only a few
        /// will actually be altered.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // CommandId is stored before the check, so a mismatched message keeps the id it
                // was received with.
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.MercuryStateNotifCmd)
                {
                    // STATUS
                    int tempId = GetXmlValueInt(abstracts, X_STATUS);
                    // This is an unchecked cast, so any integer is accepted as a status.
                    StatusResultId = (DraneRenRemoteCmdResult)tempId;

                    // STETHENABLED
                    _stethescopeEnabled = GetXmlValueBool(abstracts, X_STETHENABLED);
                    
                }
                else
                {
                    // base. is written out because this class declares its own three-parameter
                    // Init taking a bool. The call passes Unknown endpoints and Fail.
                    base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown,
                         DraneRenRemoteCmdResult.Fail);
                }


            }
            catch
            {
                // An exception from the flag read ends here after the status was already assigned
                // from the XML.
                base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown,
                     DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
