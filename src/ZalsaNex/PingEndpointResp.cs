/*
 * Returns an endpoint and a running flag, plus a result status, all set by the caller in Init.
 * GetXml writes the command id, the status, the endpoint as an integer and the running flag.
 * InitfromXmlInternal reads the status, endpoint and flag back when the command id matches. On a
 * mismatch or any exception, the inherited three-argument Init sets Fail with Unknown endpoints.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    [Serializable]
    public class PingEndpointResp : BaseMessage<PingEndpointResp>
    {
        public bool _isRunning;
        public ApplicationEndpoint _appEndpoint;

        public PingEndpointResp()
        {
            CommandId           = DraneRenRemoteCmd.PingEndpointRespCmd;
            SourceEndpoint      = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            _isRunning = false;
            _appEndpoint = ApplicationEndpoint.Unknown;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, 
            DraneRenRemoteCmdResult statusResultId, ApplicationEndpoint appEndpoint, bool isRunning)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            // The caller's result is stored as given rather than being reset to NoStatus.
            StatusResultId = statusResultId;
            _appEndpoint = appEndpoint;
            _isRunning = isRunning;
            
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

                // Written as its integer value, so both sides must share the enum's numbering.
                AddXmlElementLevel2(ref xmlDoc, ref nodeLevel1, X_ENDPOINT, (int)_appEndpoint);
                AddXmlElementLevel2(ref xmlDoc, ref nodeLevel1, X_ISRUNNING, _isRunning);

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
                // The command id is stored before the check, so a mismatched message keeps that id
                // while its status becomes Fail.
                CommandId           = cmd;

                if (CommandId == DraneRenRemoteCmd.PingEndpointRespCmd)
                {
                    int intStatus       = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId      = (DraneRenRemoteCmdResult)intStatus;
                    _appEndpoint        = (ApplicationEndpoint)GetXmlValueInt(abstracts, X_ENDPOINT);
                    _isRunning = GetXmlValueBool(abstracts, X_ISRUNNING);
                }

                else
                {
                    // Three arguments cannot match this type's five-parameter Init, so the
                    // inherited overload runs, and _appEndpoint and _isRunning keep their earlier
                    // values.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }

            catch
            {
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
