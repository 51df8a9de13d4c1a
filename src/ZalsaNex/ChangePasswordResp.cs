/*
 * Carries only the result of a password change. Init sets the endpoints and a status, GetXml
 * writes the command id and that status, and InitfromXmlInternal reads the status back. No user
 * key or password is sent in this message.
 */
using System;
using System.Xml.Linq;
using System.Xml;

namespace ZalsaNex
{
    [System.Serializable]
    public class ChangePasswordResp : BaseMessage<ChangePasswordResp>
    {
        public ChangePasswordResp()
            : base()
        {
            CommandId = DraneRenRemoteCmd.ChangePasswordRespCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, 
                           DraneRenRemoteCmdResult statusResultId)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;

            // Unlike the request, Init takes the status from the caller, so the result sent is
            // whatever the handler passes here.
            StatusResultId = statusResultId;
           
        }



        public override byte[] GetTransportByteStream()
        {
            return (GetByteStream(this));
        }


        public override byte[] GetXml()
        {
            byte[] theData = null;
            XmlDocument doc = null;
            XmlNode Level1 = null;

            try
            {
                CreateInitialXml(ref doc, ref Level1);    // create the InitialXML

                AddXmlElementLevel2(ref doc, ref Level1, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref doc, ref Level1, X_STATUS, StatusResultId2Str());
  
                theData = XmlDocument2ByteArray(doc);
            }

            catch
            {
                // Any failure while building the XML returns null instead of throwing, so callers
                // must check the result.
                theData = null;
            }

            return (theData);

        }



        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // CommandId is set first, and the Fail branch below calls this class's own Init,
                // which does not touch CommandId, so a mismatched command stays recorded.
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.ChangePasswordRespCmd)
                {
                    int statusId = GetXmlValueInt(abstracts, X_STATUS);
                    // The integer is cast directly to the enum, so a value with no named member is
                    // kept as is.
                    StatusResultId = (DraneRenRemoteCmdResult) statusId;
        
                }
                else
                {
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch (Exception)
            {
                // If the status read throws, the message gets the same Fail result with unknown
                // endpoints.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }

        }


    }


}
