using System;
using System.CodeDom;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

namespace ZalsaNex
{
    /// <summary>
    /// To request instrument deletion from database. A instrument (device instance) has multiple procedure groups and 
    /// each procedure group has its own procedure list. VRU alone controls deleting of such instrument. 
    /// As long as requested, CVL will communicate with PM to delete the instrument. NOTE: All the groups and 
    /// procedures associated to this instrument will be deleted at the same time.
    /// </summary>
    [Serializable()]
    public class DeleteInstReq : BaseMessage<DeleteInstReq> 
    {
        public Decimal InstPk;

        public DeleteInstReq()
          : base()
        {
            CommandId = DraneRenRemoteCmd.DeleteInstReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            // Stays -1 until Init or a parsed message sets the key.
            InstPk = -1;
        }

        /// <summary>
        /// Resets the status to NoStatus, because a request carries no result of its own.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, decimal instPk)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
            InstPk = instPk;
        }

        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        /// <summary>
        /// Returns null instead of throwing if building the document fails.
        /// </summary>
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
                // Here X_PK holds the instrument key, while DeleteGroupReq puts the group key
                // under X_PK and the instrument key under X_INSTPK. The tag's meaning depends on
                // the command id.
                AddXmlElementLevel2(ref doc, ref commandNode, X_PK, InstPk);

                data = XmlDocument2ByteArray(doc);
            }
            catch
            {
                data = null;
            }

            return data;

        }

       protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;
                // Only this command id fills the key. Any other id, or a key or status that cannot
                // be read, ends in Init with Unknown endpoints and Fail.
                if (CommandId == DraneRenRemoteCmd.DeleteInstReqCmd)
                {
                    int intStatus = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)intStatus;
                    InstPk = GetXmlValueDecimal(abstracts, X_PK);
                }
                else
                {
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
