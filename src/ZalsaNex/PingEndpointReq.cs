/*
 * Carries one application endpoint as a payload value, separate from the message's source and
 * destination. Init sets all three and resets status. GetXml writes the command id, the status and
 * the payload endpoint as an integer. InitfromXmlInternal casts the integer it reads back to
 * ApplicationEndpoint. A mismatched command id, or any exception while parsing, calls base.Init to
 * mark the message Fail with Unknown endpoints.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    [Serializable]
    public class PingEndpointReq : BaseMessage<PingEndpointReq>
    {
        /// <summary>
        /// The endpoint named in the payload; Unknown until Init or a parse sets it.
        /// </summary>
        public ApplicationEndpoint _appEndpoint;

        public PingEndpointReq()
        {
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            CommandId = DraneRenRemoteCmd.PingEndpointReqCmd;
            _appEndpoint = ApplicationEndpoint.Unknown;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            ApplicationEndpoint appEndpoint)
        {
            SourceEndpoint      = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            _appEndpoint        = appEndpoint;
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

                AddXmlElementLevel2(ref xmlDoc, ref nodeLevel1, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref xmlDoc, ref nodeLevel1, X_STATUS, StatusResultId2Str());

                // Written as its integer value, so the wire form depends on the enum's numbering
                // rather than its member names.
                AddXmlElementLevel2(ref xmlDoc, ref nodeLevel1, X_ENDPOINT, (int)_appEndpoint);

                arrXml = XmlDocument2ByteArray(xmlDoc);
            }

            catch
            {
                arrXml = null;
            }

            return (arrXml);
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId           = cmd;

                if (CommandId == DraneRenRemoteCmd.PingEndpointReqCmd)
                {

                    int intStatus       = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId      = (DraneRenRemoteCmdResult)intStatus;
                    // An integer with no matching member is still stored, since enum casts do not
                    // throw.
                    _appEndpoint        = (ApplicationEndpoint)GetXmlValueInt(abstracts, X_ENDPOINT);

                }

                else
                {
                    // On failure only StatusResultId and the endpoints change; _appEndpoint keeps
                    // its earlier value.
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
