/*
 * Carries an encounter action request: a transaction id plus five free-form string parameters,
 * sent alongside the command and status codes. A sender builds it with the constructor and Init.
 * GetXml then writes the command, the status and the six strings as child elements in a fixed
 * order, and GetTransportByteStream hands the whole object to the inherited GetByteStream. A
 * receiver fills the same fields through InitfromXmlInternal, which reads the values back under
 * the same tag names.
 */
using System;
using System.Xml.Linq;
using System.Xml;

namespace ZalsaNex
{
    [Serializable]
    public class EncounterActionReq : BaseMessage<EncounterActionReq>
    {
        #region Fields

        /// <summary>
        /// Written under X_TRANSACTIONID. The five fields below map one-to-one to X_TAG1 through
        /// X_TAG5, so _param1 travels as X_TAG1, _param5 as X_TAG5.
        /// </summary>
        public string _transactionId;
        public string _param1;
        public string _param2;
        public string _param3;
        public string _param4;
        public string _param5;
        #endregion

        #region Constructor

        /// <summary>
        /// Every string starts empty rather than null, so a message sent without calling Init still
        /// serializes six empty elements.
        /// </summary>
        public EncounterActionReq()
            : base()
        {
            CommandId = DraneRenRemoteCmd.EncounterActionReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            this._transactionId = "";
            this._param1 = "";
            this._param2 = "";
            this._param3 = "";
            this._param4 = "";
            this._param5 = "";
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Forces the status to NoStatus, so a request built this way carries no result. Null
        /// arguments are stored as given.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, string transactionId, string param1, string param2, string param3, string param4, string param5)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            this._transactionId = transactionId;
            this._param1 = param1;
            this._param2 = param2;
            this._param3 = param3;
            this._param4 = param4;
            this._param5 = param5;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        /// <summary>
        /// Returns null instead of throwing when any step fails, so callers must check the result
        /// before sending it.
        /// </summary>
        public override byte[] GetXml()
        {
            byte[] xmlStream = null;
            XmlDocument xmlDoc = null;
            XmlNode messageElement = null;
            try
            {
                CreateInitialXml(ref xmlDoc, ref messageElement);

                // Command and status come first, then the payload in field order. The reader below
                // looks each value up by the same tag name.
                AddXmlElementLevel2(ref xmlDoc, ref messageElement, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref xmlDoc, ref messageElement, X_STATUS, StatusResultId2Str());
                AddXmlElementLevel2(ref xmlDoc, ref messageElement, X_TRANSACTIONID, this._transactionId);
                AddXmlElementLevel2(ref xmlDoc, ref messageElement, X_TAG1, this._param1);
                AddXmlElementLevel2(ref xmlDoc, ref messageElement, X_TAG2, this._param2);
                AddXmlElementLevel2(ref xmlDoc, ref messageElement, X_TAG3, this._param3);
                AddXmlElementLevel2(ref xmlDoc, ref messageElement, X_TAG4, this._param4);
                AddXmlElementLevel2(ref xmlDoc, ref messageElement, X_TAG5, this._param5);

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
        /// On a matching command it copies the status and all six strings from the parsed element.
        /// On a different command, or on any exception, it calls an inherited Init with Unknown
        /// endpoints and Fail.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // Assigned before the check, so even a mismatched message keeps the command id it
                // arrived with.
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.EncounterActionReqCmd)
                {
                    int statusResultIdInt = GetXmlValueInt(abstracts, X_STATUS);
                    // The cast accepts any integer, including values the enum does not define.
                    StatusResultId = (DraneRenRemoteCmdResult)statusResultIdInt;

                    this._transactionId = GetXmlValueString(abstracts, X_TRANSACTIONID);
                    this._param1 = GetXmlValueString(abstracts, X_TAG1);
                    this._param2 = GetXmlValueString(abstracts, X_TAG2);
                    this._param3 = GetXmlValueString(abstracts, X_TAG3);
                    this._param4 = GetXmlValueString(abstracts, X_TAG4);
                    this._param5 = GetXmlValueString(abstracts, X_TAG5);
                }
                else
                {
                    // This three-argument call cannot bind to this class's eight-argument Init, so
                    // it reaches an inherited overload. The string fields keep whatever they held
                    // before.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // Fields read before the exception keep their new values; only endpoints and
                // status are passed to the fallback.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
        #endregion
    }
}
