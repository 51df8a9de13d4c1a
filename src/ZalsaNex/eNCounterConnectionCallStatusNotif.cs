/*
 * Reports whether the connection is on a call, as a single bool alongside the command and status.
 * The constructor and Init set the flag, GetXml writes command, status and the flag, and
 * InitfromXmlInternal reads it back through GetXmlValueBool. On a mismatched command or a failed
 * read, it calls base.Init with Unknown endpoints and Fail and leaves the flag as it was.
 */
using System;
using System.Xml.Linq;
using System.Xml;

namespace ZalsaNex
{
    [Serializable]
    public class eNCounterConnectionCallStatusNotif : BaseMessage<eNCounterConnectionCallStatusNotif>
    {
        #region Fields

        /// <summary>
        /// False until Init or a parsed message sets it.
        /// </summary>
        public bool _isOnCall; 
        #endregion

        #region Constructor

        /// <summary>
        /// Endpoints start as Unknown and the flag as false.
        /// </summary>
        public eNCounterConnectionCallStatusNotif()
            : base()
        {
            CommandId = DraneRenRemoteCmd.eNCounterConnectionCallStatusNotifCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            this._isOnCall = false;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Sets the status to NoStatus; the flag is the only payload.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, bool isOnCall)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
            this._isOnCall = isOnCall;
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
                AddXmlElementLevel2(ref xmlDoc, ref messageElement, X_ISONCALL, this._isOnCall);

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

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // Set before the check, so the received command id is kept on every path.
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.eNCounterConnectionCallStatusNotifCmd)
                {
                    int statusResultIdInt = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusResultIdInt;

                    // The bool reader pairs with the bool written under X_ISONCALL.
                    this._isOnCall = GetXmlValueBool(abstracts, X_ISONCALL);
                }
                else
                {
                    // Because base is written out, this call always targets the inherited
                    // overload, even if a matching Init were declared in this class.
                    base.Init(ApplicationEndpoint.Unknown,ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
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
