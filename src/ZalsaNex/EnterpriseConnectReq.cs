/*
 * Requests an enterprise connection for a user, carrying a decimal user id, a user name and an
 * integer conference id. Senders build it with the constructor and Init and serialize it through
 * GetXml, which emits command, status, user id, user name and conference id in that order.
 * Receivers rebuild the fields with InitfromXmlInternal using the same tag names.
 * GetTransportByteStream passes the whole object to the inherited GetByteStream.
 */
using System;
using System.Xml.Linq;
using System.Xml;

namespace ZalsaNex
{
    [Serializable]
    public class EnterpriseConnectReq : BaseMessage<EnterpriseConnectReq>
    {
        #region Fields
        /// <summary>
        /// A decimal rather than an integer, written as such and read back with GetXmlValueDecimal;
        /// EnterpriseConnectResp and EnterpriseOnCallNotif carry user ids the same way.
        /// </summary>
        public decimal _userId;
        public string _userName;
        public int _conferenceId;
        #endregion

        #region Constructor

        /// <summary>
        /// Defaults give zero ids and an empty name, so a request that never passes through Init
        /// still produces every element.
        /// </summary>
        public EnterpriseConnectReq()
            : base()
        {
            CommandId = DraneRenRemoteCmd.EnterpriseConnectReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            this._userId = 0;
            this._userName = "";
            this._conferenceId = 0;
        }
        #endregion

        #region Public methods		

        /// <summary>
        /// Always resets the status to NoStatus, so a reused instance does not carry a result from
        /// earlier use.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, decimal userId, string userName, int conferenceId)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            this._userId = userId;
            this._userName = userName;
            this._conferenceId = conferenceId;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        /// <summary>
        /// Null comes back on any failure; check it before sending.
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
                AddXmlElementLevel2(ref xmlDoc, ref messageElement, X_USERID, this._userId);
                AddXmlElementLevel2(ref xmlDoc, ref messageElement, X_USERNAME, this._userName);
                AddXmlElementLevel2(ref xmlDoc, ref messageElement, X_CONFERENCEID, this._conferenceId);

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
        /// Only a matching command fills the three payload fields. Otherwise, or when a read
        /// throws, an inherited Init is called with Unknown endpoints and Fail.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.EnterpriseConnectReqCmd)
                {
                    // Status is read first, so if a later read throws, the catch is what replaces
                    // it.
                    int statusResultIdInt = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusResultIdInt;

                    // The decimal reader matches the decimal that GetXml wrote for this tag.
                    this._userId = GetXmlValueDecimal(abstracts, X_USERID);
                    this._userName = GetXmlValueString(abstracts, X_USERNAME);
                    this._conferenceId = GetXmlValueInt(abstracts, X_CONFERENCEID);
                }
                else
                {
                    // No three-argument Init is declared in this class, so this binds to an
                    // inherited overload. The payload fields keep their prior values.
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
