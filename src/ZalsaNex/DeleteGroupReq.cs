/*
 * Requests deletion of one group under an instrument, identified by two decimal keys. Init sets
 * the endpoints and the keys and clears the status. GetXml writes the instrument key under
 * X_INSTPK and the group key under X_PK, and InitfromXmlInternal reads them from the same
 * elements.
 */
using System;
using System.CodeDom;
using System.Xml;
using System.Xml.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

namespace ZalsaNex
{
    /// <summary>
    /// To request group deletion. A group (device group)  is a set of procedures. VRU alone controls deleting of such 
    /// group. Prior to request deletion, VRU caller like station manager 1101 should make sure CVL is not using 
    /// this group (procedure group) and all of the data notifications have been sent successfully.
    /// </summary>
    [Serializable()]
    public class DeleteGroupReq : BaseMessage<DeleteGroupReq>
    {
        public Decimal InstPk;
        public Decimal GroupPk;

        public DeleteGroupReq()
          : base()
        {
            CommandId = DraneRenRemoteCmd.DeleteGroupReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            // Both keys stay at -1 until Init or parsing sets them; this code sends whatever value
            // is present, -1 included.
            InstPk = -1;
            GroupPk = -1;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            decimal instpk, decimal grouppk)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            // A new request carries NoStatus.
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
            InstPk = instpk;
            GroupPk = grouppk;
        }

        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        public override byte[] GetXml()
        {
            byte[] data = null;
            XmlDocument doc = null;
            XmlNode commandNode = null;

            try
            {
                CreateInitialXml(ref doc, ref commandNode);
                AddXmlElementLevel2(ref doc, ref commandNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref doc, ref commandNode, X_STATUS, StatusResultId2Str());
                AddXmlElementLevel2(ref doc, ref commandNode, X_INSTPK, InstPk);
                // The group key goes in the generic X_PK element, with the instrument key in
                // X_INSTPK beside it.
                AddXmlElementLevel2(ref doc, ref commandNode, X_PK, GroupPk);

                data = XmlDocument2ByteArray(doc);
            }
            catch
            {
                // Any exception while building the document makes GetXml return null, so callers
                // must check for it.
                data = null;
            }

            return data;

        }


        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;
                if (CommandId == DraneRenRemoteCmd.DeleteGroupReqCmd)
                {
                    int intStatus = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)intStatus;
                    // The keys are read back from the same two elements that GetXml writes.
                    InstPk = GetXmlValueDecimal(abstracts, X_INSTPK);
                    GroupPk = GetXmlValueDecimal(abstracts, X_PK);
                }
                else
                {
                    // A wrong command id calls Init with unknown endpoints and the Fail result.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown,
                        DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // Errors while reading lead to the same Init call.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
