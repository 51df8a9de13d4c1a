/*
 * Answers a group update with only a result status. GetXml writes the command id and status, and
 * InitfromXmlInternal reads the status back as an integer cast to DraneRenRemoteCmdResult.
 */
using System;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

using System.Xml;
using System.Xml.Schema;

namespace ZalsaNex
{
    [Serializable]
    public class UpdateGroupResp : BaseMessage<UpdateGroupResp>
    {
        
        public UpdateGroupResp()
        {
            // Fixing the command id here lets the receiver's check in InitfromXmlInternal accept
            // only this message type.
            CommandId = DraneRenRemoteCmd.UpdateGroupRespCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;

        }

        /// <summary>
        /// Unlike the request types, the caller chooses the status here, because the status is the
        /// whole payload of the reply.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, 
            ApplicationEndpoint destinationEndpoint,
            DraneRenRemoteCmdResult statusResultId)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            StatusResultId = statusResultId;

        }

        public override Byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        public override Byte[] GetXml()
        {
            Byte[] retByte = null;
            System.Xml.XmlDocument xmlDoc = null;
            System.Xml.XmlNode commandNode = null;
            try
            {
                CreateInitialXml(ref xmlDoc, ref commandNode);
                AddXmlElementLevel2(ref xmlDoc, ref commandNode, this.X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref xmlDoc, ref commandNode, this.X_STATUS, StatusResultId2Str());
                
                retByte = base.XmlDocument2ByteArray(xmlDoc);
            }
            catch { retByte = null; }

            // Null means the document could not be built; any other value is the finished message.
            return retByte;

        }

        protected override void InitfromXmlInternal(System.Xml.Linq.XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // The received command is stored first and stays stored even on a mismatch,
                // because this class's Init sets only the endpoints and the status.
                CommandId = cmd;
                if (CommandId == DraneRenRemoteCmd.UpdateGroupRespCmd)
                {
                    Int32 resId = GetXmlValueInt(abstracts, this.X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)resId;
                }
                else
                {
                    // On a foreign command both endpoints become Unknown and the status becomes
                    // Fail; the catch below applies the same reset to any exception thrown while
                    // reading.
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
