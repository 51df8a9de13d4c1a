/*
 * Builds and parses a request that has no payload: only the command id and the status travel in
 * the XML. The constructor sets the command id. Init sets the endpoints and resets the status to
 * NoStatus. GetXml emits the two header elements. InitfromXmlInternal accepts only its own command
 * id and marks any other as Fail.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    [Serializable()]
    public class GetClearStethEqSettingsReq : BaseMessage< GetClearStethEqSettingsReq >
    {
        // No Payload

        #region Construction/Destructor/Init

        public GetClearStethEqSettingsReq ()
        {
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            CommandId = DraneRenRemoteCmd.GetClearStethEqSettingsReqCmd;
        }

        public void Init (ApplicationEndpoint sourceEndpoint,
                    ApplicationEndpoint destinationEndpoint)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;

            // Resetting the status keeps a reused instance from carrying over an earlier result.
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        #endregion    // end Construction/Destructor/Init

        #region RemoteMessage methods

        public override Byte[] GetTransportByteStream ()
        {
            return (GetByteStream (this));
        }

        public override Byte[] GetXml ()
        {
            Byte[] buf = null;

            XmlDocument doc = null;
            XmlNode docNode = null;

            try
            {
                CreateInitialXml (ref doc, ref docNode);

                AddXmlElementLevel2 (ref doc, ref docNode, X_COMMAND_ID, CommandId2Str ());
                AddXmlElementLevel2 (ref doc, ref docNode, X_STATUS, StatusResultId2Str ());

                buf = XmlDocument2ByteArray (doc);
            }
            catch
            {
                // A serialization failure returns null instead of throwing.
                buf = null;
            }

            return (buf);
        }

        protected override void InitfromXmlInternal (XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;

                // Any other command id marks the message as failed rather than throwing.
                if (CommandId == DraneRenRemoteCmd.GetClearStethEqSettingsReqCmd)
                {
                    // The status is the only value read, as the integer form of the result enum.
                    Int32 tempshort = GetXmlValueInt (abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult) tempshort;
                }
                else
                {
                    Init (ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // An exception during the read also ends in the Fail state.
                Init (ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
        #endregion      // end RemoteMessage methods

    }
}
