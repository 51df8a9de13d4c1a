/*
 * Reports a call in progress, carrying the conference id, a far-side user name, decimal caller and
 * callee user ids, and a bool flag. The constructor and Init fill the fields. GetXml writes
 * command, status and the five values, and InitfromXmlInternal reads them back by the same tag
 * names. The far-side name goes out under X_USERNAME, the same tag EnterpriseConnectReq uses for
 * its user name. Transport bytes come from the inherited GetByteStream.
 */
using System;
using System.Xml.Linq;
using System.Xml;

namespace ZalsaNex
{
    [Serializable]
    public class EnterpriseOnCallNotif : BaseMessage<EnterpriseOnCallNotif>
    {
        #region Fields
        public int _conferenceId;
        /// <summary>
        /// Sent under the shared X_USERNAME tag, not a tag of its own.
        /// </summary>
        public string _farSideUserName;
        /// <summary>
        /// Both user ids are decimals and default to zero.
        /// </summary>
        public decimal _callerUserId;
        public decimal _calleeUserId;
        /// <summary>
        /// False by default and read back with GetXmlValueBool.
        /// </summary>
        public bool _isTheCaller;
        #endregion

        #region Constructor

        public EnterpriseOnCallNotif()
            : base()
        {
            CommandId = DraneRenRemoteCmd.EnterpriseOnCallNotifCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            this._conferenceId = 0;
            this._farSideUserName = "";
            this._callerUserId = 0;
            this._calleeUserId = 0;
            this._isTheCaller = false;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Forces the status to NoStatus. Nothing checks that the flag agrees with the two user
        /// ids; all values are stored as given.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, int conferenceId, string farSideUserName, decimal callerUserId, decimal calleeUserId, bool isTheCaller)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            this._conferenceId = conferenceId;
            this._farSideUserName = farSideUserName;
            this._callerUserId = callerUserId;
            this._calleeUserId = calleeUserId;
            this._isTheCaller = isTheCaller;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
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
                AddXmlElementLevel2(ref xmlDoc, ref messageElement, X_CONFERENCEID, this._conferenceId);
                AddXmlElementLevel2(ref xmlDoc, ref messageElement, X_USERNAME, this._farSideUserName);
                AddXmlElementLevel2(ref xmlDoc, ref messageElement, X_CALLERUSERID, this._callerUserId);
                AddXmlElementLevel2(ref xmlDoc, ref messageElement, X_CALLEEUSERID, this._calleeUserId);
                // Passed as a bool; the reader below uses the bool reader on the same tag.
                AddXmlElementLevel2(ref xmlDoc, ref messageElement, X_ISCALLER, this._isTheCaller);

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
        /// A matching command fills all five payload fields. A different command or any exception
        /// calls an inherited Init with Unknown endpoints and Fail.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.EnterpriseOnCallNotifCmd)
                {
                    int statusResultIdInt = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusResultIdInt;
                    
                    // Reads follow GetXml's write order. An exception at any step leaves earlier
                    // fields updated and later ones unchanged.
                    this._conferenceId = GetXmlValueInt(abstracts, X_CONFERENCEID);
                    this._farSideUserName = GetXmlValueString(abstracts, X_USERNAME);
                    this._callerUserId = GetXmlValueDecimal(abstracts, X_CALLERUSERID);
                    this._calleeUserId = GetXmlValueDecimal(abstracts, X_CALLEEUSERID);
                    this._isTheCaller = GetXmlValueBool(abstracts, X_ISCALLER);
                }
                else
                {
                    // The three-argument call binds to an inherited overload, because this class's
                    // Init takes seven arguments.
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
