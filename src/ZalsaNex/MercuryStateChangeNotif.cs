namespace ZalsaNex
{
    using System;
    using System.Xml;
    using System.Xml.Linq;

    /// <summary>
    /// The MercuryStateChangeNotif messages are sent from the Mgmt to Mercury clients 
    /// when his machine states are changed.
    /// Information contained in the StateChangeNotif message:
    /// 
    ///  1. CommandId
    ///  2. StateChangeId
    ///  3. SourceEndpoint
    ///  4. DestinationEndpoint
    ///  5. Param 1
    ///  6. Param 2
    ///  7. Param 3
    /// </summary>
    [Serializable]
    public class MercuryStateChangeNotif : BaseMessage<MercuryStateChangeNotif>
    {
        /// <summary>
        /// A numeric state change id and three free-form strings. The constructor sets them to 0
        /// and empty, but Init stores whatever it is given, including null.
        /// </summary>
        public int _stateChangeId;
        public string _param1;
        public string _param2;
        public string _param3;

        ///----------------------------------------------------------------------
        //////////////////////////     CONSTRUCTORS     ////////////////////////
        ///----------------------------------------------------------------------
        public MercuryStateChangeNotif()
            : base()
        {
            CommandId = DraneRenRemoteCmd.MercuryStateChangeNotifCmd;
            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
            this._stateChangeId = 0;
            this._param1 = "";
            this._param2 = "";
            this._param3 = "";
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, int stateChangeId,
                         string param1, string param2, string param3)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this._stateChangeId = stateChangeId;
            this._param1 = param1;
            this._param2 = param2;
            this._param3 = param3;
            // Init marks this notification Success, not NoStatus as the request messages do.
            StatusResultId = DraneRenRemoteCmdResult.Success;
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

                // Add the State Change Id
                AddXmlElementLevel2(ref doc, ref root, X_STATECHANGEID, this._stateChangeId.ToString());

                // Add the Param 1
                AddXmlElementLevel2(ref doc, ref root, X_TAG1, this._param1);

                // Add the Param 2
                AddXmlElementLevel2(ref doc, ref root, X_TAG2, this._param2);

                // Add the Param 3
                AddXmlElementLevel2(ref doc, ref root, X_TAG3, this._param3);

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
        /// This method will initialize a MercuryStateChangeNotif command from the passed XML.
        /// Actually, the MercuryStateChangeNotif command does not contain all the property objects and only a few
        /// will actually be altered.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // CommandId is stored before the check, so a mismatched message keeps the id it
                // was received with.
                CommandId = cmd;

                // Fields are read in the order GetXml writes them. If a read throws part-way, the
                // fields read before it are already updated when the catch runs.
                if (CommandId == DraneRenRemoteCmd.MercuryStateChangeNotifCmd)
                {
                    // STATUS
                    int tempId = GetXmlValueInt(abstracts, X_STATUS);
                    // This is an unchecked cast, so any integer is accepted as a status.
                    StatusResultId = (DraneRenRemoteCmdResult)tempId;

                    // STATE CHANGE ID
                    _stateChangeId = GetXmlValueInt(abstracts, X_STATECHANGEID);

                    // PARAM 1
                    _param1 = GetXmlValueString(abstracts, X_TAG1);

                    // PARAM 2
                    _param2 = GetXmlValueString(abstracts, X_TAG2);

                    // PARAM 3
                    _param3 =GetXmlValueString(abstracts, X_TAG3);
                }
                else
                {
                    // This binds to the base's three-argument Init, since this class's own Init
                    // takes six parameters.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown,
                         DraneRenRemoteCmdResult.Fail);
                }


            }
            catch
            {
                // Any exception ends here with Unknown endpoints and Fail. Params read before the
                // failure keep their new values.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown,
                     DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
