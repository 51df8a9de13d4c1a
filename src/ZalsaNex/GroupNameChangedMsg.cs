/*
 * Defines a one-way notice that carries a new group name as XML. Init sets the endpoints and the
 * name. GetXml writes only the command id and the name under the group-name element, and
 * InitfromXmlInternal reads the name back when the command id matches. No status element is
 * written or read, so StatusResultId keeps whatever value it already has.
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
    public class GroupNameChangedMsg : BaseMessage<GroupNameChangedMsg>
    {
        /// constructor...
        public GroupNameChangedMsg() : base()
        {
            // The fixed id is what InitfromXmlInternal compares against before reading the name.
            this.CommandId = DraneRenRemoteCmd.GroupNameChangedMsg;

            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
        }
      

        /// <summary>
        /// The constructor does not set it, so it is null until Init or InitfromXmlInternal assigns
        /// it.
        /// </summary>
        public string newGroupName;
     
        
        ///////////////////////////////////////////////
        public void Init(ApplicationEndpoint sourceEndpoint,
                ApplicationEndpoint destinationEndpoint,
                string newName)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;

            // Unlike most messages, this Init leaves StatusResultId untouched.
            newGroupName = newName;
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

                //add NewGroup
                AddXmlElementLevel2(ref doc, ref commandNode, X_GROUPNAME, newGroupName);
                    
                // convert the document to bytes
                ret = XmlDocument2ByteArray(doc);
            }
            catch
            {
                // Any exception yields null, so callers must check before sending.
                ret = null;
            }

            return ret;
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.GroupNameChangedMsg)
                {
                    // newGroupName
                    newGroupName = GetXmlValueString(abstracts, X_GROUPNAME);
                    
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
                // A wrong id or a reader exception both end with Init called with Unknown
                // endpoints and the Fail result.
                this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
