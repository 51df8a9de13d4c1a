/*
 * Builds and parses the keep-alive notification exchanged between application endpoints, as one
 * member of the BaseMessage family. The constructor fixes the command id and leaves both endpoints
 * Unknown until Init supplies them. GetXml writes only the command id into the XML body,
 * GetTransportByteStream hands the object to the base binary path, and InitfromXmlInternal reads a
 * status value out of parsed XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Diagnostics;

namespace ZalsaNex
{
    [Serializable()]
    public class ImAliveNotif : BaseMessage<ImAliveNotif>
    {
        /// constructor...
        public ImAliveNotif() : base()
        {
            this.CommandId = DraneRenRemoteCmd.ImAliveNotifCmd;

            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
        }

        ///////////////////////////////////////////////
        public void Init(ApplicationEndpoint sourceEndpoint,
                ApplicationEndpoint destinationEndpoint)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
        }

        public override byte[] GetTransportByteStream()
        {
            // Passes this instance to the base class's GetByteStream for the binary form, which is
            // separate from the XML path below.
            return GetByteStream(this);
        }

        public override byte[] GetXml()
        {
            byte[] ret = null;
            XmlDocument doc = null;
            XmlNode commandNode = null;

            try
            {
                // create the msg as xml, using the args...
                CreateInitialXml(ref doc, ref commandNode);

                // add commandId
                AddXmlElementLevel2(ref doc, ref commandNode, X_COMMAND_ID, CommandId2Str());

                // convert the document to bytes
                ret = XmlDocument2ByteArray(doc);
            }
            catch
            {
                // Any failure while building or converting the document yields null instead of an
                // exception, so callers must check the result.
                ret = null;
            }

            return ret;
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;

                // Only the keep-alive command id is accepted; any other id resets the message to
                // Unknown endpoints with a Fail result.
                if (CommandId == DraneRenRemoteCmd.ImAliveNotifCmd)
                {
                    // status 
                    int statusId = GetXmlValueInt(abstracts, X_STATUS);
                    // The integer is cast straight to the enum, so a value with no named member is
                    // kept as it is.
                    StatusResultId = (DraneRenRemoteCmdResult)statusId;
                }
                else
                {
                    // this commandId is invalid..
                    this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch (Exception ex)
            {
                Debug.Print("Exception in InitFromXMLInternal():" + ex.ToString());
                // Any exception while reading is printed to the debug output and ends in the same
                // reset as an unexpected command id.
                this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
