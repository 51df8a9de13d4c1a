/*
 * Acknowledges a frequency-change request with only a result status, carried as XML under
 * ChangeMercuryFreqRespCmd. Init sets endpoints and status, and GetXml writes just the command id
 * and status. InitfromXmlInternal reads the status back, and on a wrong command or an error calls
 * this class's own Init with Fail.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    [Serializable]
    public class ChangeMercuryFreqResp : BaseMessage<ChangeMercuryFreqResp>
    {
        public ChangeMercuryFreqResp()
        {
            CommandId = DraneRenRemoteCmd.ChangeMercuryFreqRespCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
        }

        /// <summary>
        /// This three-argument Init is also the failure path of InitfromXmlInternal. It touches
        /// only the endpoints and status, so CommandId keeps whatever value it had.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
                        DraneRenRemoteCmdResult statusResultId)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            StatusResultId = statusResultId;
        }

        public override Byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        /// <summary>
        /// The document holds only command id and status. Any exception makes the result null.
        /// </summary>
        public override byte[] GetXml()
        {
            Byte[] bytereturn = null;
            XmlDocument xmldoc = null;
            XmlNode xmlNode = null;
            try
            {
                CreateInitialXml(ref xmldoc, ref xmlNode);
                AddXmlElementLevel2(ref xmldoc, ref xmlNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref xmldoc, ref xmlNode, X_STATUS, StatusResultId2Str());
                bytereturn = XmlDocument2ByteArray(xmldoc);
            }
            catch
            {
                bytereturn = null;
            }
            return bytereturn;
        }

        /// <summary>
        /// cmd is stored before the check. On a mismatch, Init then leaves it in place, so the
        /// message reports the received command together with a Fail status.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;
                if (CommandId == DraneRenRemoteCmd.ChangeMercuryFreqRespCmd)
                {
                    // The status is the whole payload: an int cast to the result enum without
                    // validation.
                    var statusTemp = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult) statusTemp;
                    
                }
                else
                {
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // Any exception while reading the status ends with unknown endpoints and Fail.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
