/*
 * Reports a status for one file, identified by a Guid, a file name and a relative path. GetXml
 * writes the status and these three values as text elements, with the Guid in its string form.
 * InitfromXmlInternal reads them back by the same element names when the command id is
 * TransferFile2RespCmd. Another command id, or any exception, leaves the message Fail through the
 * inherited three-argument Init. Any fields read before an exception keep their new values.
 */
using System;
using System.Xml;

namespace ZalsaNex
{
    [Serializable]
    public class TransferFile2Resp : BaseMessage<TransferFile2Resp>
    {
        /// <summary>
        /// Sent as its string form in X_GUID and rebuilt with GetXmlValueGuid on receipt.
        /// </summary>
        public Guid _id;
        public string _fileName;
        public string _relativePath;

        public TransferFile2Resp()
        {
            CommandId = DraneRenRemoteCmd.TransferFile2RespCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            _id = new Guid();
            _fileName = "";
            _relativePath = "";
        }

        //used as part of the serialization
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, DraneRenRemoteCmdResult status, Guid id, string fileName, string relativePath)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            // This Init takes the status from the caller instead of resetting it to NoStatus, so
            // the outcome it is given is the one sent.
            StatusResultId = status;
            _id = id;
            _fileName = fileName;
            _relativePath = relativePath;
        }

        /// <summary>
        ///     Returns the serialized byte stream for the outgoing message
        /// </summary>
        /// <returns></returns>
        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        /// <summary>
        /// Returns null on any failure, so callers need to check the result before sending.
        /// </summary>
        public override byte[] GetXml()
        {
            byte[] retval = null;
            XmlDocument messageInXml = null;
            XmlNode rootNode = null;
            try
            {
                CreateInitialXml(ref messageInXml, ref rootNode);
                AddXmlElementLevel2(ref messageInXml, ref rootNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref messageInXml, ref rootNode, X_STATUS, StatusResultId2Str());
                // Guid.ToString() with no format gives the hyphenated form, and this is the text
                // placed in the element.
                AddXmlElementLevel2(ref messageInXml, ref rootNode, X_GUID, _id.ToString());
                AddXmlElementLevel2(ref messageInXml, ref rootNode, X_NAME, _fileName);
                AddXmlElementLevel2(ref messageInXml, ref rootNode, X_PATH, _relativePath);

                retval = XmlDocument2ByteArray(messageInXml);
            }
            catch
            {
                retval = null;
            }
            return retval;
        }

        protected override void InitfromXmlInternal(System.Xml.Linq.XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;
                if (CommandId == DraneRenRemoteCmd.TransferFile2RespCmd)
                {
                    int status = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)status;
                    // If the Guid text cannot be read, the exception goes to the catch below. The
                    // status set on the line above is then replaced by Fail.
                    _id = GetXmlValueGuid(abstracts, X_GUID);
                    _fileName = GetXmlValueString(abstracts, X_NAME);
                    _relativePath = GetXmlValueString(abstracts, X_PATH);
                }

                else
                {
                    // Resolves to the inherited three-argument Init, because the six-argument Init
                    // declared here has a different signature.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
