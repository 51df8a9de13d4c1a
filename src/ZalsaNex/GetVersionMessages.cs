/*
 * Defines the request and response for asking the other endpoint for its version. The request
 * carries only the command id and status. The response adds a VersionEnum value, which is written
 * as its integer and cast back when read. Both classes use the same pattern: Init sets the fields
 * for sending, and GetXml builds the XML bytes or returns null on any exception.
 * InitfromXmlInternal restores the fields only when the command id matches; otherwise it calls
 * Init with Unknown endpoints and Fail.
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
    public class GetVersionReq : BaseMessage<GetVersionReq>
    {
        /// constructor...
        public GetVersionReq() : base()
        {
            // The request id is fixed in the constructor, so InitfromXmlInternal accepts only
            // GetVersionReqCmd.
            this.CommandId = DraneRenRemoteCmd.GetVersionReqCmd;

            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
        }
        

        ///////////////////////////////////////////////
        public void Init(ApplicationEndpoint sourceEndpoint,
                ApplicationEndpoint destinationEndpoint)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;

            // The request carries no result, so each call to Init resets its status to NoStatus.
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }
      

       
        public override byte[] GetTransportByteStream()
        {
            // Passes this instance to the base GetByteStream helper.
            return GetByteStream(this);
        }


        public override byte[] GetXml()
        {
            // Only the command id and status elements are written, since the request has no
            // payload.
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
                    
                // convert the document to bytes
                ret = XmlDocument2ByteArray(doc);
            }
            catch
            {
                // Any exception during building or conversion reaches the caller only as a null
                // return.
                ret = null;
            }

            return ret;
        }


        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // Stored before the check, so a mismatched id stays on the object alongside the
                // Fail result.
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.GetVersionReqCmd)
                {
                    // status 
                    int statusId = GetXmlValueInt(abstracts, X_STATUS);
                    // The cast does not validate the number, so an unknown status value becomes an
                    // undefined enum member.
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
                this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }

    [Serializable()]
    public class GetVersionResp : BaseMessage<GetVersionResp>
    {
        /// constructor...
        public GetVersionResp() : base()
        {
            // Fixing the id here ties this class to GetVersionRespCmd for both writing and
            // reading.
            this.CommandId = DraneRenRemoteCmd.GetVersionRespCmd;

            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;

            // The version starts as Unknown, so a response that Init has not filled still
            // serializes a named enum value.
            _version = VersionEnum.Unknown ;
        }

        public VersionEnum _version ;


        ///////////////////////////////////////////////
        public void Init(ApplicationEndpoint sourceEndpoint,
                ApplicationEndpoint destinationEndpoint,
                DraneRenRemoteCmdResult statusResultId,
                VersionEnum version)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            // Unlike the request, the response takes its status from the caller.
            this.StatusResultId = statusResultId;

            _version = version;
        }

      
        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        private string Version2Str(VersionEnum version)
        {
            // Writes the enum's integer value rather than its name; for example, a member with
            // value 3 becomes "3", and InitfromXmlInternal casts that integer back.
            return ((int)(version)).ToString();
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

                // add status
                AddXmlElementLevel2(ref doc, ref commandNode, X_STATUS, StatusResultId2Str());

                // add version
                AddXmlElementLevel2(ref doc, ref commandNode, X_VERSION, Version2Str(_version));
                    
                // convert the document to bytes
                ret = XmlDocument2ByteArray(doc);
            }
            catch
            {
                ret = null;
            }

            return ret;
        }


        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.GetVersionRespCmd)
                {
                    // status 
                    int statusId = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusId;

                    // Any integer is accepted by the cast, so a version number this side does not
                    // define becomes an undefined VersionEnum value.
                    _version = (VersionEnum)GetXmlValueInt(abstracts, X_VERSION);
                }
                else
                {
                    // this commandId is invalid..
                    this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown while reading status or version land here; they are only
                // printed to debug output before the Fail result is set.
                Debug.Print("Exception in InitFromXMLInternal():" + ex.ToString());
                this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
