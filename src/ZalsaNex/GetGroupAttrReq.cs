/*
 * Builds and parses a request carrying an institution key and a group key, both as decimals. Init
 * sets the endpoints, resets the status to NoStatus and stores both keys. GetXml writes them under
 * X_INSTPK and X_PK after the header. InitfromXmlInternal reads them back as decimals when the
 * command id matches, and otherwise marks the message Fail.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    [Serializable()]
    public class GetGroupAttrReq : BaseMessage< GetGroupAttrReq >
    {
        public Decimal instPk;                               // Institution Id
        public Decimal groupPk;                              // Group Id

        #region Construction/Destructor/Init

        public GetGroupAttrReq ()
        {
            CommandId = DraneRenRemoteCmd.GetGroupAttrReqCmd;

            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;

            // Both keys default to -1 until Init or parsing assigns values.
            instPk = -1;
            groupPk = -1;
        }

        public void Init (ApplicationEndpoint sourceEndpoint,
                    ApplicationEndpoint destinationEndpoint,
                    Decimal instpk,
                    Decimal grouppk)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;

            instPk = instpk;
            groupPk = grouppk;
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
                AddXmlElementLevel2 (ref doc, ref docNode, X_INSTPK, instPk);
                // The group key goes under the generic X_PK element, which InitfromXmlInternal
                // reads back into groupPk.
                AddXmlElementLevel2 (ref doc, ref docNode, X_PK, groupPk);

                buf = XmlDocument2ByteArray (doc);
            }
            catch
            {
                // A failure while building returns null rather than a partial buffer.
                buf = null;
            }

            return (buf);
        }

        protected override void InitfromXmlInternal (XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.GetGroupAttrReqCmd)
                {
                    Int32 tempshort = GetXmlValueInt (abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult) tempshort;

                    // Both keys are parsed as decimals to match the decimal fields they fill.
                    instPk = GetXmlValueDecimal (abstracts, X_INSTPK);
                    groupPk = GetXmlValueDecimal (abstracts, X_PK);
                }
                else
                {
                    // A mismatched command id leaves the keys untouched here and records Fail.
                    Init (ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                Init (ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
        #endregion      // end RemoteMessage methods

    }
}
