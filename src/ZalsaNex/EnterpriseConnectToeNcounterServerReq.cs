/*
 * Tells the receiver which server address, port and conference to connect to: a string IP, an
 * integer port and an integer conference id. The constructor and Init set the fields. GetXml
 * writes command, status, IP, port and conference id as child elements, and InitfromXmlInternal
 * reads them back by the same names. No step here checks that the IP parses or that the port lies
 * in 0 to 65535, so values travel as given.
 */
using System;
using System.Xml.Linq;
using System.Xml;

namespace ZalsaNex
{
    [Serializable]
    public class EnterpriseConnectToeNcounterServerReq : BaseMessage<EnterpriseConnectToeNcounterServerReq>
    {
        #region Fields

        /// <summary>
        /// Kept as text and passed through unchanged in both directions.
        /// </summary>
        public string _ip;
        public int _port;
        public int _conferenceId;
        #endregion

        #region Constructor

        /// <summary>
        /// Empty IP and zero port and conference id until Init runs.
        /// </summary>
        public EnterpriseConnectToeNcounterServerReq()
            : base()
        {
            CommandId = DraneRenRemoteCmd.EnterpriseConnectToeNcounterServerReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            this._ip = "";
            this._port = 0;
            this._conferenceId = 0;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Forces the status to NoStatus; only address, port and conference come from the caller.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, string ip, int port, int conferenceId)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            this._ip = ip;
            this._port = port;
            this._conferenceId = conferenceId;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        /// <summary>
        /// Any failure returns null instead of a byte array.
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
                AddXmlElementLevel2(ref xmlDoc, ref messageElement, X_IPADDRESS, this._ip);
                AddXmlElementLevel2(ref xmlDoc, ref messageElement, X_PORT, this._port);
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
        /// Reads the three payload values only when the command matches. Otherwise, or on an
        /// exception, an inherited Init is called with Unknown endpoints and Fail.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // Set before the check so the received command id is kept in every path.
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.EnterpriseConnectToeNcounterServerReqCmd)
                {
                    int statusResultIdInt = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusResultIdInt;

                    this._ip = GetXmlValueString(abstracts, X_IPADDRESS);
                    // Port and conference id use the integer reader, mirroring the ints GetXml
                    // wrote.
                    this._port = GetXmlValueInt(abstracts, X_PORT);
                    this._conferenceId = GetXmlValueInt(abstracts, X_CONFERENCEID);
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
