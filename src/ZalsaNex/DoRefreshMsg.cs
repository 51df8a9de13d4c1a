/*
 * Carries a refresh command between application endpoints as an XML payload that holds only the
 * command ID. The constructor stamps the command ID and Unknown endpoints, Init sets the real
 * endpoints, GetXml builds the document through the base XML helpers, and InitfromXmlInternal
 * restores the command from a parsed element without reading any of its child values.
 */
namespace ZalsaNex
{
    using System;
    using System.Xml;
    using System.Xml.Linq;

    [Serializable]
    public class DoRefreshMsg : BaseMessage<DoRefreshMsg>
    {
        ///----------------------------------------------------------------------
        //////////////////////////     CONSTRUCTORS     ////////////////////////
        ///----------------------------------------------------------------------
        public DoRefreshMsg()
            : base()
        {
            // The command ID is set at construction so a freshly built message serializes with
            // this ID.
            CommandId = DraneRenRemoteCmd.DoRefreshMsg;
            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
        }

        /// <summary>
        /// Sets only the endpoints; StatusResultId is not touched here, and GetXml does not write a
        /// status element anyway.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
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


                retVal = XmlDocument2ByteArray(doc);
            }
            catch
            {
                // Any failure while building the XML yields null instead of throwing, so callers
                // must check for null.
                retVal = null;
            }

            return retVal;
        }

        /// <summary>
        /// This method will initialize a DoRefreshMsg command from the passed XML.
        /// Actually, the DoRefreshMsg command does not contain all the property objects and only a few
        /// will actually be altered.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {

                // The incoming ID is stored before the check, so a mismatched ID stays on the
                // object alongside the failure result.
                CommandId = cmd;

                if (CommandId != DraneRenRemoteCmd.DoRefreshMsg)
                {
                    // Three arguments resolve to the base Init overload, not the two-argument one
                    // above; the abstracts element is never read because this message has no
                    // payload fields.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown,
                         DraneRenRemoteCmdResult.Fail);
                }


            }
            catch
            {
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown,
                     DraneRenRemoteCmdResult.Fail);
            }

        }
    }
}
