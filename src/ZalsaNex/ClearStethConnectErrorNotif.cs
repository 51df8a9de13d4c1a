/*
 * Sends a connection-error notification that carries one reason code as XML. Init sets the
 * endpoints and reason and clears the status to NoStatus. GetXml writes the command id, status and
 * reason as integer text, and InitfromXmlInternal reads them back. If the reason read throws, the
 * reason falls back to NoError and the message is kept; if the status read throws, the whole parse
 * ends in Fail.
 */
using System;
using System.Xml.Linq;
using System.Xml;

namespace ZalsaNex
{
    [System.Serializable]
    public class ClearStethConnectErrorNotif : BaseMessage<ClearStethConnectErrorNotif>
    {
        /// <summary>
        /// NoError is both the constructor default and the fallback used when the reason cannot be
        /// read.
        /// </summary>
        public ClearStethConnectErrorEnum _reason;

        public ClearStethConnectErrorNotif()
            : base()
        {
            CommandId = DraneRenRemoteCmd.ClearStethConnectErrorNotifCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
    
            _reason = ClearStethConnectErrorEnum.NoError;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, ClearStethConnectErrorEnum reason)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;

            _reason = reason;
            
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }


        public override byte[] GetTransportByteStream()
        {
            return (GetByteStream(this));
        }


        private string ClearStethConnectErrorEnum2Str(ClearStethConnectErrorEnum reason)
        {
            // Writes the enum's numeric value as text, so a member with value 3 becomes "3", which
            // the receiver parses with GetXmlValueInt.
            return (((int)(reason)).ToString());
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
                //NOTE: Turns out .Net XmlDocument.BuildNodeContent does not handle conversion of int enums 
                //  to string enu string so we have to convert it manually below.
                AddXmlElementLevel2(ref doc, ref Level1, X_REASON, ClearStethConnectErrorEnum2Str(_reason));
                
                theData = XmlDocument2ByteArray(doc);
            }
            catch
            {
                // Any failure while building the XML returns null rather than an exception.
                theData = null;
            }
            return (theData);
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.ClearStethConnectErrorNotifCmd)
                {
                    int statusId = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusId;
                    // The reason has its own try, so if its read throws, the status already read
                    // is kept and only the reason is reset to NoError.
                    try
                    {
                        // The cast accepts any integer, including one with no named member in the
                        // enum.
                        _reason = (ClearStethConnectErrorEnum)GetXmlValueInt(abstracts, X_REASON);
                    }
                    catch
                    {
                        _reason  = ClearStethConnectErrorEnum.NoError;
                    }
                }
                else
                {
                    // A different command resets the message through the three-argument Init
                    // overload with a Fail result.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch (Exception)
            {
                // Reached when the status read throws, because reason failures are caught inside.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }

        }



    }
}
