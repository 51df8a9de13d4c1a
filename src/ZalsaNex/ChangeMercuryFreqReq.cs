/*
 * Requests a change of frequency for a session, carrying a Guid session token and a frequency
 * string as an XML message under ChangeMercuryFreqReqCmd. Init fills both with a NoStatus result.
 * GetXml writes the token's text form and the frequency, and InitfromXmlInternal reads them back.
 * A wrong command or a read error marks the message Fail.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{    
    [Serializable]
    public class ChangeMercuryFreqReq : BaseMessage<ChangeMercuryFreqReq>
    {
        /// <summary>
        /// Written with Guid.ToString and read back with GetXmlValueGuid, so the token's text form
        /// must parse back as a Guid.
        /// </summary>
        public Guid _SessionToken;
        /// <summary>
        /// Kept and sent as text, not as a number, so it is passed through exactly as given; the
        /// constructor's default is "44.1".
        /// </summary>
        public string _freq;

       public ChangeMercuryFreqReq()
        {
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            CommandId = DraneRenRemoteCmd.ChangeMercuryFreqReqCmd;
            _SessionToken = Guid.Empty;
            _freq = "44.1";
        }

        /// <summary>
        /// Resets StatusResultId to NoStatus, so a request never carries an earlier result.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
                        Guid sessionToken, string freq)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            _SessionToken = sessionToken; 
            _freq = freq;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        public override Byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        /// <summary>
        /// Writes command id, status, token and frequency. Any exception returns null instead of a
        /// partial document.
        /// </summary>
        public override byte[] GetXml()
        {
            Byte[] numberReq = null;
            XmlDocument xmldoc = null;
            XmlNode xmlNode = null;
            try
            {
                CreateInitialXml(ref xmldoc, ref xmlNode);

                AddXmlElementLevel2(ref xmldoc, ref xmlNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref xmldoc, ref xmlNode, X_STATUS, StatusResultId2Str());
                AddXmlElementLevel2(ref xmldoc, ref xmlNode, X_TOKEN, _SessionToken.ToString());
                AddXmlElementLevel2(ref xmldoc, ref xmlNode, X_FREQ, _freq);
                
                numberReq = XmlDocument2ByteArray(xmldoc);
            }
            catch
            {
                numberReq = null;
            }
            return numberReq;
        }

        /// <summary>
        /// Stores cmd first and parses the payload only for ChangeMercuryFreqReqCmd.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;
                if (CommandId == DraneRenRemoteCmd.ChangeMercuryFreqReqCmd)
                {                    
                    // The status int is cast to the enum without a range check.
                    var statusTemp = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusTemp;
                    _SessionToken = GetXmlValueGuid(abstracts, X_TOKEN);      
                    _freq = GetXmlValueString(abstracts, X_FREQ);
                }
                else
                {
                    // A mismatched command is marked Fail through the three-argument Init overload
                    // rather than the four-argument one above.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // Reached on any exception, such as a token that does not parse as a Guid. This
                // method does not reset fields set before the failure.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
