/*
 * Announces a changed user name together with a profile key. GetXml writes only the command id,
 * the name under the user-name element and the profile key, with no status element.
 * InitfromXmlInternal reads the same two values back and resets through the base Init with Fail on
 * a command mismatch or an exception.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Runtime.Serialization.Formatters.Binary;

namespace ZalsaNex
{
    [Serializable()]
    public class UserAttrChangedMsg : BaseMessage<UserAttrChangedMsg>
    {
        /// <summary>
        /// An empty name and a zero profile key are what GetXml writes if Init is never called.
        /// </summary>
        public UserAttrChangedMsg() : base()
        {
            base.CommandId = DraneRenRemoteCmd.UserAttrChangedMsg;
            base.SourceEndpoint = ApplicationEndpoint.Unknown;
            base.DestinationEndpoint = ApplicationEndpoint.Unknown;
            newName = "";
            pacsUserProfilePk = 0;
        }
        /// <summary>
        /// Leaves StatusResultId as it was; nothing in this class writes or reads a status.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, string nn, decimal profilePk)
        {
            base.SourceEndpoint = sourceEndpoint;
            base.DestinationEndpoint = destinationEndpoint;
            newName = nn;
            pacsUserProfilePk = profilePk;
        }
        public override byte[] GetTransportByteStream()
        {
            return base.GetByteStream(this);
        }
        public override byte[] GetXml()
        {
            byte[] buffer = null;
            XmlDocument doc = null;
            XmlNode commandnode = null;

            try
            {
                CreateInitialXml(ref doc, ref commandnode);
                AddXmlElementLevel2(ref doc, ref commandnode, X_COMMAND_ID, CommandId2Str());
                // The new name goes under X_USERNAME, so a reader must look for it there rather
                // than under an element of its own.
                AddXmlElementLevel2(ref doc, ref commandnode, X_USERNAME, newName);
                AddXmlElementLevel2(ref doc, ref commandnode, X_PACSUSERPROFILEPK, pacsUserProfilePk);
                buffer = XmlDocument2ByteArray(doc);
            }
            catch
            {
                buffer = null;
            }
            return buffer;
        }
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // CommandId is overwritten with cmd first, so after a mismatch it holds the
                // received command.
                CommandId = cmd;
                if (CommandId == DraneRenRemoteCmd.UserAttrChangedMsg)
                {
                    newName = GetXmlValueString(abstracts, X_USERNAME);
                    pacsUserProfilePk = GetXmlValueDecimal(abstracts, X_PACSUSERPROFILEPK);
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
        public string newName;
        public decimal pacsUserProfilePk;
    }
}
