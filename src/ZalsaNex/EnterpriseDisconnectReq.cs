/*
 * Requests an enterprise disconnect; the message carries no payload beyond its command id and
 * status. Init sets the endpoints and NoStatus, and GetXml writes only the command and status
 * elements. InitfromXmlInternal reads the status back when the command matches.
 * GetTransportByteStream passes the object to the inherited GetByteStream.
 */
using System;
using System.Xml.Linq;
using System.Xml;

namespace ZalsaNex
{
    [Serializable]
    public class EnterpriseDisconnectReq : BaseMessage<EnterpriseDisconnectReq>
    {

        #region Constructor

        /// <summary>
        /// Endpoints start as Unknown. The status is not set here, so it holds whatever the base
        /// constructor leaves until Init runs.
        /// </summary>
        public EnterpriseDisconnectReq()
            : base()
        {
            CommandId = DraneRenRemoteCmd.EnterpriseDisconnectReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
        }
        #endregion

        #region Public methods		

        /// <summary>
        /// Forces the status to NoStatus; only the endpoints come from the caller.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        /// <summary>
        /// Returns null if building the document throws.
        /// </summary>
        public override byte[] GetXml()
        {
            byte[] xmlStream = null;
            XmlDocument xmlDoc = null;
            XmlNode messageElement = null;
            try
            {
                CreateInitialXml(ref xmlDoc, ref messageElement);

                AddXmlElementLevel2(ref xmlDoc, ref messageElement, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref xmlDoc, ref messageElement, X_STATUS, StatusResultId2Str());

                xmlStream = XmlDocument2ByteArray(xmlDoc);
            }
            catch
            {
                xmlStream = null;
            }
            return xmlStream;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// The status is the only data to read. A different command or any exception instead calls
        /// an inherited Init with Unknown endpoints and Fail.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // Set before the check so the received command id is kept.
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.EnterpriseDisconnectReqCmd)
                {
                    int statusResultIdInt = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusResultIdInt;
                }
                else
                {
                    // This class's Init takes two arguments, so the three-argument call binds to
                    // an inherited overload.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
        #endregion
    }
}
