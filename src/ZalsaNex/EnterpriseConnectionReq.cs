/*
 * Requests a connection to a callee described by a fully qualified name, an IP address, TCP and
 * UDP ports and a string call connection id. Senders use the constructor and Init. GetXml writes
 * command, status and the five callee values, turning both ports into strings first. Receivers
 * rebuild the object with InitfromXmlInternal, which parses the ports back as integers. The call
 * connection id is a string here, while EnterpriseCallEndNotif sends the same tag as an int.
 * GetTransportByteStream hands the whole object to the inherited GetByteStream.
 */
using System;
using System.Xml.Linq;
using System.Xml;

namespace ZalsaNex
{
    [Serializable]
    public class EnterpriseConnectionReq : BaseMessage<EnterpriseConnectionReq>
    {
        #region Fields

        /// <summary>
        /// Sent under X_CALLEEFQN; this and the IP both default to empty strings.
        /// </summary>
        public string _calleeFQN;
        public string _calleeIp;
        /// <summary>
        /// Separate ports for TCP and UDP, both zero until Init or a parsed message sets them.
        /// </summary>
        public int _calleeTCPPort;
        public int _calleeUDPPort;
        public string _callConnectionId;
        #endregion

        #region Constructor

        public EnterpriseConnectionReq()
            : base()
        {
            CommandId = DraneRenRemoteCmd.EnterpriseConnectionReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            this._calleeFQN = "";
            this._calleeIp = "";
            this._calleeTCPPort = 0;
            this._calleeUDPPort = 0;
            this._callConnectionId = "";
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Forces the status to NoStatus. Strings are stored as given, including null.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, string calleeFQN, string calleeIp, int calleeTCPPort, int calleeUDPPort, string callConnectionId)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            this._calleeFQN = calleeFQN;
            this._calleeIp = calleeIp;
            this._calleeTCPPort = calleeTCPPort;
            this._calleeUDPPort = calleeUDPPort;
            this._callConnectionId = callConnectionId;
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
                AddXmlElementLevel2(ref xmlDoc, ref messageElement, X_CALLEEFQN, _calleeFQN);
                AddXmlElementLevel2(ref xmlDoc, ref messageElement, X_CALLEEIP, _calleeIp);
                // Ports become decimal text here; for example, 4000 is written as 4000 and read
                // back by GetXmlValueInt.
                AddXmlElementLevel2(ref xmlDoc, ref messageElement, X_CALLEETCPPORT, _calleeTCPPort.ToString());
                AddXmlElementLevel2(ref xmlDoc, ref messageElement, X_CALLEEUDPPORT, _calleeUDPPort.ToString());
                AddXmlElementLevel2(ref xmlDoc, ref messageElement, X_CALLCONNECTIONID, _callConnectionId);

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
        /// A matching command fills all five callee fields. Otherwise, or on an exception, an
        /// inherited Init is called with Unknown endpoints and Fail.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // Assigned before the check, so the received command id is kept even on the
                // fallback path.
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.EnterpriseConnectionReqCmd)
                {
                    int statusResultIdInt = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusResultIdInt;

                    _calleeFQN = GetXmlValueString(abstracts, X_CALLEEFQN);
                    _calleeIp = GetXmlValueString(abstracts, X_CALLEEIP);
                    // If the integer read throws on bad port text, the fields already read keep
                    // their new values and control moves to the catch.
                    _calleeTCPPort = GetXmlValueInt(abstracts, X_CALLEETCPPORT);
                    _calleeUDPPort = GetXmlValueInt(abstracts, X_CALLEEUDPPORT);
                    _callConnectionId = GetXmlValueString(abstracts, X_CALLCONNECTIONID);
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
