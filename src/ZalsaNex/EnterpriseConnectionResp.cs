/*
 * Answers a connection request with a status, the string call connection id it refers to and an
 * EnterpriseConnectionResultEnum outcome. Init takes the status from the caller. GetXml writes
 * command, status, id and the outcome as integer text produced by EnterpriseConnectionResult2Str.
 * InitfromXmlInternal reads the integer and casts it back to the enum. Transport bytes come from
 * the inherited GetByteStream.
 */
using System;
using System.Xml.Linq;
using System.Xml;

namespace ZalsaNex
{
    [Serializable]
    public class EnterpriseConnectionResp : BaseMessage<EnterpriseConnectionResp>
    {
        #region Fields

        /// <summary>
        /// A string, sent under the same X_CALLCONNECTIONID tag that EnterpriseConnectionReq uses.
        /// </summary>
        public string _callConnectionId;
        /// <summary>
        /// Starts as Unknown until Init or a parsed message sets it.
        /// </summary>
        public EnterpriseConnectionResultEnum _connectionResult;
        #endregion

        #region Constructor

        public EnterpriseConnectionResp()
            : base()
        {
            CommandId = DraneRenRemoteCmd.EnterpriseConnectionRespCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            this._callConnectionId = "";
            this._connectionResult = EnterpriseConnectionResultEnum.Unknown;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// The status comes from the caller and is not reset to NoStatus.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, DraneRenRemoteCmdResult statusResultId, string callConnectionId, EnterpriseConnectionResultEnum connectionResult)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            StatusResultId = statusResultId;
            this._callConnectionId = callConnectionId;
            this._connectionResult = connectionResult;
        }

        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        /// <summary>
        /// Appending the int to an empty string yields its decimal digits, so a member with value 2
        /// becomes 2. Values outside the defined members convert the same way.
        /// </summary>
        private string EnterpriseConnectionResult2Str(EnterpriseConnectionResultEnum res)
        {
            string returnStr = "";
            returnStr += (int)res;
            return returnStr;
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
                AddXmlElementLevel2(ref xmlDoc, ref messageElement, X_CALLCONNECTIONID, _callConnectionId);
                // Written as number text rather than the member name, so it pairs with the integer
                // read below.
                AddXmlElementLevel2(ref xmlDoc, ref messageElement, X_CONNECTIONRES, EnterpriseConnectionResult2Str(_connectionResult));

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
        /// A matching command fills the id and the outcome. A different command or any exception
        /// leads to an inherited Init called with Unknown endpoints and Fail.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.EnterpriseConnectionRespCmd)
                {
                    int statusResultIdInt = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusResultIdInt;

                    _callConnectionId = GetXmlValueString(abstracts, X_CALLCONNECTIONID);
                    // The cast accepts any integer, so an undefined number arrives as an enum
                    // value that no member names.
                    _connectionResult = (EnterpriseConnectionResultEnum)GetXmlValueInt(abstracts, X_CONNECTIONRES);
                }
                else
                {
                    // Binds to an inherited three-argument Init, because this class's Init takes
                    // five arguments.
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
