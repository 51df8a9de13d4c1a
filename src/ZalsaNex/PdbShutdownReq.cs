/*
 * Carries one integer seconds count between a source and a destination endpoint, and converts it
 * to and from an XML byte form. A sender constructs the message, calls Init to set the endpoints
 * and the count, and then calls GetXml or GetTransportByteStream. On receipt, InitfromXmlInternal
 * takes a parsed element and a command id and restores the status and the count. A mismatched
 * command id, or any exception while parsing, marks the message Fail with Unknown endpoints.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    [Serializable]
    public class PdbShutdownReq : BaseMessage<PdbShutdownReq>
    {
        /// <summary>
        /// Public field, zero after construction, and set only by Init or InitfromXmlInternal.
        /// </summary>
        public int _secondsUntilShutdown;

        public PdbShutdownReq()
        {
            CommandId = DraneRenRemoteCmd.PdbShutdownReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;

            _secondsUntilShutdown = 0;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            int secondsUntilShutdown)
        {
            SourceEndpoint      = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            _secondsUntilShutdown = secondsUntilShutdown;
            // Init always resets status to NoStatus, so a reused instance carries no earlier
            // result.
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        public override byte[] GetTransportByteStream()
        {
            return (GetByteStream(this));
        }

        public override byte[] GetXml()
        {
            byte[] arrXml = null;
            XmlDocument xmlDoc = null;
            XmlNode nodeLevel1 = null;

            try
            {
                CreateInitialXml(ref xmlDoc, ref nodeLevel1);

                // Command id and status come first, and the seconds value follows as the only
                // payload element.
                AddXmlElementLevel2(ref xmlDoc, ref nodeLevel1, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref xmlDoc, ref nodeLevel1, X_STATUS, StatusResultId2Str());

                AddXmlElementLevel2(ref xmlDoc, ref nodeLevel1, X_SECONDS, _secondsUntilShutdown);

                arrXml = XmlDocument2ByteArray(xmlDoc);
            }

            catch
            {
                // Any exception while building or converting yields null instead of throwing, so
                // callers must check for null.
                arrXml = null;
            }

            return (arrXml);
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // CommandId takes the incoming id before the check, so on a mismatch it keeps that
                // foreign id while status becomes Fail.
                CommandId           = cmd;

                if (CommandId == DraneRenRemoteCmd.PdbShutdownReqCmd)
                {
                    
                    int intStatus       = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId      =  (DraneRenRemoteCmdResult)intStatus;
                    _secondsUntilShutdown = GetXmlValueInt(abstracts, X_SECONDS);
                     
                }

                else
                {
                    // base.Init is the inherited three-argument overload that takes a result,
                    // separate from this type's Init; _secondsUntilShutdown keeps whatever value
                    // it already held.
                    base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }

            catch
            {
                base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }

    }
}
