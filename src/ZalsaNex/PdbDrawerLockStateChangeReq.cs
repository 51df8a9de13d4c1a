namespace ZalsaNex
{
    using System;
    using System.Xml;
    using System.Xml.Linq;

    /// <summary>
    /// The PdbDrawerLockStateChangeReq messages are sent from the PacsDB to the Mgmt server when the
    /// drawer locked state changes, mainly at the beginning of an exam and the end of an exam.
    /// 
    /// When the drawerLocked specifices locked = true, the Mgmt server executes this command 
    /// sent by Q47 and requests that hall states should be changed to idle. And if the locked parameter is 
    /// false, that means the hall states should be changed to waiting and the Mgmt server will execute this command
    /// from Q47.
    /// Information contained in the PdbDrawerLockStateChangeReq message:
    ///  1. SourceEndpoint
    ///  2. DestinationEndpoint
    ///  3. CommandId
    ///  4. StatusResult
    ///  5. DrawerLocked
    /// </summary>
    [Serializable]
    public class PdbDrawerLockStateChangeReq : BaseMessage<PdbDrawerLockStateChangeReq>
    {
        /// <summary>
        /// Per the class summary, true leads the Mgmt server to move hall states to idle, and false
        /// to waiting.
        /// </summary>
        public bool _drawerLocked;

        ///----------------------------------------------------------------------
        //////////////////////////     CONSTRUCTORS     ////////////////////////
        ///----------------------------------------------------------------------
        public PdbDrawerLockStateChangeReq() : base()
        {
            CommandId = DraneRenRemoteCmd.PdbDrawerLockStateChangeReqCmd;
            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
            // A fresh instance reads as unlocked until Init or a parsed message sets the flag.
            this._drawerLocked = false;
        }
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, bool drawerLocked)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this._drawerLocked = drawerLocked;
            // A request carries no result yet, so Init resets the status to NoStatus.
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

                // Add the Drawer Locked Field.
                AddXmlElementLevel2(ref doc, ref root, X_DRAWERLOCKED, this._drawerLocked);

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
        /// This method will initialize a PdbDrawerLockStateChangeReq command from the passed XML.
        /// Actually, the PdbDrawerLockStateChangeReq command does not contain all the property objects and only a few
        /// will actually be altered.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // CommandId is stored before the check, so a mismatched message keeps the id it
                // was received with.
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.PdbDrawerLockStateChangeReqCmd)
                {
                    // STATUS
                    int tempId = GetXmlValueInt(abstracts, X_STATUS);
                    // This is an unchecked cast, so any integer is accepted as a status.
                    StatusResultId = (DraneRenRemoteCmdResult)tempId;

                    // DrawerLocked
                    _drawerLocked = GetXmlValueBool(abstracts, X_DRAWERLOCKED);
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
                // An exception from the drawer flag read ends here after the status was already
                // assigned from the XML.
                base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown,
                     DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
