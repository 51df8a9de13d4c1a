namespace ZalsaNex
{
    using System;
    using System.Xml;
    using System.Xml.Linq;

    /// <summary>
    /// The MouseEventMsg messages are used by Mercury to send information about a mouse event taking place on a subviewer.
    /// Information contained in the message:
    /// 
    ///  1. CommandId
    ///  2. SourceEndpoint
    ///  3. DestinationEndpoint
    ///  4. Param 1
    ///  5. X
    ///  6. Y
    /// </summary>
    [Serializable]
    public class MouseEventMsg : BaseMessage<MouseEventMsg>
    {
        /// <summary>
        /// The event flag and coordinates are plain ints, 0 until Init or a parsed message sets
        /// them. No range check is made on them here.
        /// </summary>
        public int _mouseEventFlag;
        public int _x;
        public int _y;

        ///----------------------------------------------------------------------
        //////////////////////////     CONSTRUCTORS     ////////////////////////
        ///----------------------------------------------------------------------
        public MouseEventMsg()
            : base()
        {
            CommandId = DraneRenRemoteCmd.MouseEventMsgCmd;
            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
            this._mouseEventFlag = 0;
            this._x = 0;
            this._y = 0;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
                         int mouseEventFlag, int x, int y)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            // Init resets the status to NoStatus, as a request carries no result. The event fields
            // follow, and their order among these assignments does not matter.
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
            this._mouseEventFlag = mouseEventFlag;
            this._x = x;
            this._y = y;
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

                // Add the Mouse Event Flag
                AddXmlElementLevel2(ref doc, ref root, X_MOUSE_EVENT_FLAG, this._mouseEventFlag);

                // Add the X Coord
                AddXmlElementLevel2(ref doc, ref root, X_MOUSE_X_COORD, this._x);

                // Add the Y Coord
                AddXmlElementLevel2(ref doc, ref root, X_MOUSE_Y_COORD, this._y);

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
        /// This method will initialize a MouseEventMsg command from the passed XML.
        /// Actually, the MouseEventMsg command does not contain all the property objects and only a few
        /// will actually be altered.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // CommandId is stored before the check, so a mismatched message keeps the id it
                // was received with.
                CommandId = cmd;

                // Fields are read in the order GetXml writes them. If the Y read throws, the flag
                // and X have already changed.
                if (CommandId == DraneRenRemoteCmd.MouseEventMsgCmd)
                {
                    // STATUS
                    int tempId = GetXmlValueInt(abstracts, X_STATUS);
                    // This is an unchecked cast, so any integer is accepted as a status.
                    StatusResultId = (DraneRenRemoteCmdResult)tempId;

                    // MOUSE EVENT FLAG
                    _mouseEventFlag = GetXmlValueInt(abstracts, X_MOUSE_EVENT_FLAG);

                    // X COORD
                    _x = GetXmlValueInt(abstracts, X_MOUSE_X_COORD);

                    // Y COORD
                    _y = GetXmlValueInt(abstracts, X_MOUSE_Y_COORD);
                }
                else
                {
                    // This binds to the base's three-argument Init, since this class's own Init
                    // takes five parameters.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown,
                         DraneRenRemoteCmdResult.Fail);
                }


            }
            catch
            {
                // Any exception ends here with Unknown endpoints and Fail passed to Init.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown,
                     DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
