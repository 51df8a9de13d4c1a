/*
 * Carries a new institution name between application endpoints as a BaseMessage. Init sets the
 * endpoints and the name, and GetXml writes the command id and then the name as second-level
 * elements. InitfromXmlInternal reads the name back from the same X_INSTNAME element, so the XML
 * form round-trips the name. GetTransportByteStream instead hands the object to the base binary
 * path. The constructor fixes the command id and leaves the endpoints Unknown, and the name stays
 * null until Init or a parse assigns it.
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
    public class InstNameChangedMsg : BaseMessage<InstNameChangedMsg>
    {
        /// constructor...
        public InstNameChangedMsg() : base()
        {
            this.CommandId = DraneRenRemoteCmd.InstNameChangedMsg;

            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
        }


        public string newInstName;


        ///////////////////////////////////////////////
        public void Init(ApplicationEndpoint sourceEndpoint,
                ApplicationEndpoint destinationEndpoint,
                string newName)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;

            newInstName = newName;
        }


        public override byte[] GetTransportByteStream()
        {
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

                //add new institution name
                AddXmlElementLevel2(ref doc, ref commandNode, X_INSTNAME, newInstName);
                    
                // convert the document to bytes
                ret = XmlDocument2ByteArray(doc);
            }
            catch
            {
                // Any failure in building or converting gives null instead of an exception, so
                // callers must check the result.
                ret = null;
            }

            return ret;
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;

                // A command id other than InstNameChangedMsg leaves newInstName unassigned and
                // resets the endpoints to Unknown with a Fail result.
                if (CommandId == DraneRenRemoteCmd.InstNameChangedMsg)
                {
                    // new institution name
                    newInstName = GetXmlValueString(abstracts, X_INSTNAME);
                    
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
                // When reading the name throws, the assignment above does not happen; the
                // exception is only printed to debug output before the reset.
                this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
