/*
 * A message that names a user by primary key; it is built into XML bytes holding the command id,
 * the status and that key, and it is filled back from parsed XML. Init sets the status to Success
 * rather than NoStatus, so the message is already marked successful when it leaves the sender.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    [Serializable()]
    public class ForceLogoffMsg : BaseMessage<ForceLogoffMsg>
    {
        /// <summary>
        /// Key of the user to log off; it is -1 until Init or a parsed message supplies a value,
        /// and it is written under X_PK.
        /// </summary>
        public decimal userPk = -1;

        public ForceLogoffMsg()
            : base()
        {
            this.CommandId = DraneRenRemoteCmd.ForceLogoffMsgCmd;
            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
            this.userPk = -1;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, decimal userpk)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            // The status is set to Success here, unlike the request messages, which start at
            // NoStatus.
            this.StatusResultId = DraneRenRemoteCmdResult.Success;
            this.userPk = userpk;
        }


        public override byte[] GetTransportByteStream()
        {
            return base.GetByteStream(this);
        }

        /// <summary>
        /// Returns null instead of throwing when any step of building the XML fails.
        /// </summary>
        public override byte[] GetXml()
        {
            byte[] retValue = null;
            XmlDocument doc = null;
            XmlNode commandNode = null;

            try
            {
                base.CreateInitialXml(ref doc, ref commandNode);

                base.AddXmlElementLevel2(ref doc, ref commandNode, X_COMMAND_ID, CommandId2Str());
                base.AddXmlElementLevel2(ref doc, ref commandNode, X_STATUS, StatusResultId2Str());
               
                base.AddXmlElementLevel2(ref doc, ref commandNode, X_PK, this.userPk);

                retValue = XmlDocument2ByteArray(doc);
            }
            catch (Exception)
            {
                retValue = null;
            }
            return retValue;
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                this.CommandId = cmd;
                if (cmd == DraneRenRemoteCmd.ForceLogoffMsgCmd)
                {
                    int valueInt = base.GetXmlValueInt(abstracts, X_STATUS);
                    base.StatusResultId = (DraneRenRemoteCmdResult)valueInt;

                    // Read back as a decimal to match the decimal field written by GetXml.
                    this.userPk = base.GetXmlValueDecimal(abstracts, X_PK);
                }
                else
                {
                    // A different command id resets the addresses and status to Unknown and Fail
                    // through the base Init.
                    base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch (Exception)
            {
                base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
