/*
 * Defines the request and response pair for a transfer-status query keyed by a Guid, a file name
 * and a relative path, and the response also carries a byte count. On the sending side a caller
 * fills the fields through Init. GetXml then writes the command id, the status and the fields as
 * second-level XML elements and converts the document to bytes, while GetTransportByteStream
 * passes the instance to the inherited GetByteStream. On the receiving side InitfromXmlInternal
 * reads the same elements back by their constant names, but only when the supplied command id
 * matches the class. A mismatch or any exception instead calls the three-argument Init with
 * Unknown endpoints and a Fail result.
 */
using System;
using System.Xml;
using System.Xml.Linq;


namespace ZalsaNex
{
    #region request
    [Serializable]
    public class GetTFStatusReq : BaseMessage<GetTFStatusReq>
    {
        /// <summary>
        /// Key of the transfer being asked about; it is written with Guid.ToString and read back
        /// through GetXmlValueGuid, so both sides must use a format that GetXmlValueGuid accepts.
        /// </summary>
        public Guid _id;
        public string _fileName;
        public string _relativePath;
                
        #region construct
        public GetTFStatusReq() {
            this.CommandId = DraneRenRemoteCmd.GetTFStatusReqCmd;
            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
            _id = new Guid();
            _fileName = "";
            _relativePath = "";
        }
        /// <summary>
        /// Sets the status to NoStatus, so a request built here never carries a result code of its
        /// own, even when the object is reused after an earlier parse.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint,
                        ApplicationEndpoint destinationEndpoint,
                        Guid id, string fileName, string relativePath) {                      
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            _id = id;
            _fileName = fileName;
            _relativePath = relativePath;
            this.StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }                   
        #endregion
        #region send
        public override byte[] GetTransportByteStream() {
            return GetByteStream(this);
        }
        /// <summary>
        /// Builds the XML in a fixed order: command id, status, then the three fields. The reader
        /// fetches each element by name, so it does not rely on this order. Any exception while
        /// building or converting is swallowed and the method returns null, so callers must check
        /// for null before sending.
        /// </summary>
        public override byte[] GetXml() {
            byte[] returnByteArray = null;
            XmlDocument doc = null;
            XmlNode commandNode = null;
            try {
                CreateInitialXml(ref doc, ref commandNode);
                AddXmlElementLevel2(ref doc, ref commandNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref doc, ref commandNode, X_STATUS, StatusResultId2Str());
                AddXmlElementLevel2(ref doc, ref commandNode, X_GUID, _id.ToString());
                AddXmlElementLevel2(ref doc, ref commandNode, X_NAME, _fileName);
                AddXmlElementLevel2(ref doc, ref commandNode, X_PATH, _relativePath);
                returnByteArray = XmlDocument2ByteArray(doc);
            }
            catch {
                returnByteArray = null;
            }

            return returnByteArray;
        }
        #endregion

        #region receive
        /// <summary>
        /// cmd is stored before the check, so the object keeps the id the caller decoded. Any other
        /// command id is not parsed and ends in the Fail fallback.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd) {
            try {
                this.CommandId = cmd;
                if (this.CommandId == DraneRenRemoteCmd.GetTFStatusReqCmd) {
                    // The enum cast does no validation: any integer found in the status element
                    // becomes a DraneRenRemoteCmdResult value, even one that has no named member.
                    int sr = GetXmlValueInt(abstracts, X_STATUS);
                    this.StatusResultId = (DraneRenRemoteCmdResult)sr;
                    this._id = GetXmlValueGuid(abstracts, X_GUID);
                    this._fileName = GetXmlValueString(abstracts, X_NAME);
                    this._relativePath = GetXmlValueString(abstracts, X_PATH);

                }
                else {
                    this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch {
                // Any exception thrown by one of the XML getters ends here, with the same Fail
                // fallback as a wrong command id.
                this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
        #endregion
    }
    #endregion





    #region response
    [Serializable]
    public class GetTFStatusResp : BaseMessage<GetTFStatusResp>
    {
        public Guid _id;
        public string _fileName;
        public string _relativePath;
        /// <summary>
        /// Count reported for the transfer, held as a long; it is passed as a long to
        /// AddXmlElementLevel2 and read back with GetXmlValueLong under X_COUNT.
        /// </summary>
        public long _bytesTransfered;
        
        #region construct
        public GetTFStatusResp() {
            this.CommandId = DraneRenRemoteCmd.GetTFStatusRespCmd;
            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
            _id = new Guid();
            _fileName = "";
            _relativePath = "";
            _bytesTransfered = 0;
        }
        /// <summary>
        /// Unlike the request's Init, the status here comes from the caller, so the response
        /// carries whatever result the sender chose, alongside the echoed transfer key, name and
        /// path.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint,
                        ApplicationEndpoint destinationEndpoint,
                        DraneRenRemoteCmdResult status,
                        Guid id, string fileName, string relativePath, long bytesTransfered) {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            _id = id;
            _fileName = fileName;
            _relativePath = relativePath;
            _bytesTransfered = bytesTransfered;
            this.StatusResultId = status;
        }  
        #endregion
        #region send
        public override byte[] GetTransportByteStream() {
            return GetByteStream(this);
        }
        /// <summary>
        /// Same layout as the request plus a trailing X_COUNT element; like the request, it returns
        /// null instead of throwing when any step fails.
        /// </summary>
        public override byte[] GetXml() {
            byte[] returnByteArray = null;
            XmlDocument doc = null;
            XmlNode commandNode = null;
            try {
                CreateInitialXml(ref doc, ref commandNode);
                AddXmlElementLevel2(ref doc, ref commandNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref doc, ref commandNode, X_STATUS, StatusResultId2Str());
                AddXmlElementLevel2(ref doc, ref commandNode, X_GUID, _id.ToString());
                AddXmlElementLevel2(ref doc, ref commandNode, X_NAME, _fileName);
                AddXmlElementLevel2(ref doc, ref commandNode, X_PATH, _relativePath);
                AddXmlElementLevel2(ref doc, ref commandNode, X_COUNT, _bytesTransfered);
                returnByteArray = XmlDocument2ByteArray(doc);
            }
            catch {
                returnByteArray = null;
            }

            return returnByteArray;
        }
        #endregion

        #region receive
        /// <summary>
        /// Mirrors the request reader but accepts only GetTFStatusRespCmd and also reads the byte
        /// count; the status cast accepts any integer in the same way.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd) {
            try {
                this.CommandId = cmd;
                if (this.CommandId == DraneRenRemoteCmd.GetTFStatusRespCmd) {
                    int sr = GetXmlValueInt(abstracts, X_STATUS);
                    this.StatusResultId = (DraneRenRemoteCmdResult)sr;
                    this._id = GetXmlValueGuid(abstracts, X_GUID);
                    this._fileName = GetXmlValueString(abstracts, X_NAME);
                    this._relativePath = GetXmlValueString(abstracts, X_PATH);
                    this._bytesTransfered = GetXmlValueLong(abstracts, X_COUNT);

                }
                else {
                    this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch {
                this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
        #endregion
    }
    #endregion
}
