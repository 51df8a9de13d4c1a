/*
 * Defines a message that carries a single string of arguments between endpoints, stored under the
 * HTML-args element. Init sets the endpoints, resets the status to NoStatus and stores the string.
 * GetXml writes the command id, status and string, and returns null on any exception.
 * InitfromXmlInternal reads the status and string back only when the command id matches.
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
    public class HTMLVideoArgsMsg : BaseMessage<HTMLVideoArgsMsg>
    {
        /// constructor...
        public HTMLVideoArgsMsg() : base()
        {
            // The fixed id is the only one InitfromXmlInternal accepts for this class.
            this.CommandId = DraneRenRemoteCmd.HTMLVideoArgsMsgCmd;

            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;

            // Starts empty, so a fresh instance serializes an empty args element.
            _theArgs = "";
        }


        public string _theArgs;


        ///////////////////////////////////////////////
        public void Init(ApplicationEndpoint sourceEndpoint,
                ApplicationEndpoint destinationEndpoint,
                string theArgs)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            // The message carries no result, so each call to Init resets the status to NoStatus.
            this.StatusResultId = DraneRenRemoteCmdResult.NoStatus;

            _theArgs = theArgs;
        }
      
        public override byte[] GetTransportByteStream()
        {
            // Passes this instance to the base GetByteStream helper.
            return GetByteStream(this);
        }


        public override byte[] GetXml()
        {
            // The whole args string becomes the content of a single element beside the command id
            // and status.
            byte[] ret = null;
            XmlDocument doc = null;
            XmlNode commandNode = null;

            try
            {
                // create the msg as xml, using the args...
                CreateInitialXml(ref doc, ref commandNode);

                // add commandId
                AddXmlElementLevel2(ref doc, ref commandNode, X_COMMAND_ID, CommandId2Str());

                // add status
                AddXmlElementLevel2(ref doc, ref commandNode, X_STATUS, StatusResultId2Str());

                // add html args
                AddXmlElementLevel2(ref doc, ref commandNode, X_HTMLARGS, _theArgs);
                    
                // convert the document to bytes
                ret = XmlDocument2ByteArray(doc);
            }
            catch
            {
                // Null is the only failure signal the caller gets.
                ret = null;
            }

            return ret;
        }


        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.HTMLVideoArgsMsgCmd)
                {
                    // status 
                    int statusId = GetXmlValueInt(abstracts, X_STATUS);
                    // The status integer is cast without a range check.
                    StatusResultId = (DraneRenRemoteCmdResult)statusId;
                    
                    // html args
                    _theArgs = GetXmlValueString(abstracts, X_HTMLARGS);
                    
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
                // A wrong id or a reader exception both end with Unknown endpoints and the Fail
                // result.
                this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
