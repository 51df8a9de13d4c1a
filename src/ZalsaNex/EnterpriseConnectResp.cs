/*
 * Answers an enterprise connect request with a result status, a decimal user id and a session
 * token Guid. Unlike the request types, Init takes the status from the caller. GetXml writes
 * command, status, user id and the token's string form. InitfromXmlInternal parses them back,
 * turning the token text into a Guid through GetXmlValueGuid. Transport bytes come from the
 * inherited GetByteStream.
 */
using System;
using System.Xml.Linq;
using System.Xml;

namespace ZalsaNex
{
    [Serializable]
    public class EnterpriseConnectResp : BaseMessage<EnterpriseConnectResp>
    {
        #region Fields	
        public decimal _userId;
        /// <summary>
        /// Starts as Guid.Empty until Init or a parsed message supplies a value.
        /// </summary>
        public Guid _sessionToken;
        #endregion

        #region Constructor

        public EnterpriseConnectResp()
            : base()
        {
            CommandId = DraneRenRemoteCmd.EnterpriseConnectRespCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            this._userId = 0;
            this._sessionToken = Guid.Empty;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// The status is an argument, so the responder decides the outcome; it is not reset to
        /// NoStatus here.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, DraneRenRemoteCmdResult statusResultId, decimal userId, Guid sessionToken)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            StatusResultId = statusResultId;
            this._userId = userId;
            this._sessionToken = sessionToken;
        }

        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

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
                // Guid.ToString() gives the standard hyphenated text form, which the reader below
                // turns back into a Guid.
                AddXmlElementLevel2(ref xmlDoc, ref messageElement, X_TOKEN, this._sessionToken.ToString());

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
        /// A matching command fills status, user id and token. A different command or any exception
        /// leads to an inherited Init called with Unknown endpoints and Fail.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // Set before the check, so a mismatched message still reports the command it
                // carried.
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.EnterpriseConnectRespCmd)
                {
                    int statusResultIdInt = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusResultIdInt;

                    this._userId = GetXmlValueDecimal(abstracts, X_USERID);
                    // If this read throws, _userId has already been updated and keeps the new
                    // value.
                    this._sessionToken = GetXmlValueGuid(abstracts, X_TOKEN);
                }
                else
                {
                    // The three-argument call binds to an inherited overload, because this class's
                    // Init takes five arguments.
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
