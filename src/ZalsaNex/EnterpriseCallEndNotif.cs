/*
 * Announces that an enterprise call has ended, carrying one integer call connection id alongside
 * the command and status. The constructor and Init fill the fields. GetXml writes command, status
 * and the id as child elements, and InitfromXmlInternal reads the same elements back on the
 * receiving side. Transport bytes come from the inherited GetByteStream applied to the whole
 * object.
 */
using System;
using System.Xml.Linq;
using System.Xml;

namespace ZalsaNex
{
    [Serializable]
    public class EnterpriseCallEndNotif : BaseMessage<EnterpriseCallEndNotif>
    {
        #region Fields
        /// <summary>
        /// Held as an int here, while EnterpriseConnectionReq and EnterpriseConnectionResp send the
        /// same X_CALLCONNECTIONID tag as a string.
        /// </summary>
        public int _CallConnectionId;
        #endregion

        #region Constructor

        public EnterpriseCallEndNotif()
            : base()
        {
            CommandId = DraneRenRemoteCmd.EnterpriseCallEndNotifCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            this._CallConnectionId = 0;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Status is forced to NoStatus; the caller supplies only the endpoints and the id.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, int callConnectionId)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            this._CallConnectionId = callConnectionId;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        /// <summary>
        /// Any exception while building the document yields null rather than a partial byte array.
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
                AddXmlElementLevel2(ref xmlDoc, ref messageElement, X_CALLCONNECTIONID, this._CallConnectionId);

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
        /// A mismatched command or a failed read falls back to base.Init with Unknown endpoints and
        /// Fail, leaving _CallConnectionId as it was.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // Set before the check, so the received command id survives the fallback.
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.EnterpriseCallEndNotifCmd)
                {
                    int statusResultIdInt = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusResultIdInt;

                    // A fresh instance holds zero here, so after a failed read the id stays zero
                    // unless the instance was reused.
                    this._CallConnectionId = GetXmlValueInt(abstracts, X_CALLCONNECTIONID);
                }
                else
                {
                    base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
        #endregion
    }
}
