/*
 * Requests deletion of one user, identified by a decimal key sent in the X_PK element. Init sets
 * the endpoints and the key and clears the status. GetXml serialises the command id, the status
 * and the key, and InitfromXmlInternal restores the status and the key when the command id
 * matches.
 */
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
    /// To request user to be deleted from the database.
    /// </summary>
    [Serializable()]
    public class DeleteUserReq : BaseMessage<DeleteUserReq>
    {
        public Decimal UserPk;

        public DeleteUserReq()
          : base()
        {
            CommandId = DraneRenRemoteCmd.DeleteUserReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            // The key stays at -1 until Init or parsing sets it; this code sends whatever value is
            // present.
            UserPk = -1;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, decimal userpk)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            UserPk = userpk;
            // A new request carries NoStatus.
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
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
                // The key shares the X_PK element name that the other delete requests use for
                // their own keys.
                AddXmlElementLevel2(ref doc, ref commandNode, X_PK, UserPk);

                data = XmlDocument2ByteArray(doc);
            }
            catch
            {
                // Any exception while building the document makes GetXml return null.
                data = null;
            }

            return data;

        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;
                if (CommandId == DraneRenRemoteCmd.DeleteUserReqCmd)
                {
                    int intStatus = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)intStatus;
                    // Read back from the same X_PK element that GetXml writes.
                    UserPk = GetXmlValueDecimal(abstracts, X_PK);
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
                // Any exception while reading leads to the same Init call.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
