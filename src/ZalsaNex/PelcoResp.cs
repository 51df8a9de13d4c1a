/*
 * Carries only a result status from a source to a destination endpoint, with nothing beyond the
 * command id and status. Unlike the request types, Init takes the result from the caller instead
 * of resetting it. GetXml writes the two header elements and returns null on any exception.
 * InitfromXmlInternal restores the status when the command id matches.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    [Serializable]
    public class PelcoResp : BaseMessage<PelcoResp>
    {
        public PelcoResp()
        {
            CommandId = DraneRenRemoteCmd.PelcoRespCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            DraneRenRemoteCmdResult statusResultId)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;


            // The caller's result is stored as given; no value is rejected.
            StatusResultId = statusResultId;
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
                // The id is stored before the comparison, so a mismatched message keeps it while
                // its status becomes Fail.
                CommandId           = cmd;

                if (CommandId == DraneRenRemoteCmd.PelcoRespCmd)
                {
                   
                    int intStatus       = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId      = (DraneRenRemoteCmdResult)intStatus;

                 
                }

                else
                {
                    // This call matches this type's own three-parameter Init exactly, so the
                    // failure state is set by the Init above: Unknown endpoints and StatusResultId
                    // Fail.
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
