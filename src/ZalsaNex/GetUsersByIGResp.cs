/*
 * Defines the reply to the group-users request: the group key and a list of users, each with name,
 * user key, profile key and address. GetXml writes the command id, status and key, then one user
 * element per user directly under the command node with no enclosing list. InitfromXmlInternal
 * reads them back through InitUserNameFromXml, which leaves out any user element it cannot read
 * instead of failing the whole reply. The online status and device list of each UserStatus are not
 * carried in this message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Linq;

namespace ZalsaNex
{
    [Serializable]
    public class GetUsersByIGResp : BaseMessage<GetUsersByIGResp>
    {
        public decimal GroupPk;
        /// <summary>
        /// Held by reference as passed to Init; a null or empty list writes no user elements.
        /// </summary>
        public List<UserStatus> userCol;

        public GetUsersByIGResp()
            : base()
        {
            CommandId = DraneRenRemoteCmd.GetUsersByIGRespCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            GroupPk = 0;
            userCol = new List<UserStatus>();
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            DraneRenRemoteCmdResult statusResultId, decimal groupPk, List<UserStatus> users)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this.StatusResultId = statusResultId;
            this.GroupPk = groupPk;
            this.userCol = users;
        }
        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        /// <summary>
        /// Each user element is attached to the command node first and then filled with four
        /// children: X_USERNAME, X_USERPK, X_PACSUSERPROFILEPK and X_IPADDRESS. Decimal keys are
        /// written through ToString, so a key of 15 becomes "15".
        /// </summary>
        private void AddUserGroup(ref XmlDocument doc, ref XmlNode commandNode)
        {
            if (this.userCol != null && this.userCol.Count > 0)
            {
                foreach (UserStatus user in this.userCol)
                {

                    XmlNode NL_user = doc.CreateElement(X_USER);
                    commandNode.AppendChild(NL_user);
                    XmlNode NL_tag_userName = doc.CreateElement(X_USERNAME);
                    NL_tag_userName.AppendChild(doc.CreateTextNode(user.UserName));
                    NL_user.AppendChild(NL_tag_userName);

                    XmlNode NL_tag_userPk = doc.CreateElement(X_USERPK);
                    NL_tag_userPk.AppendChild(doc.CreateTextNode(user.UserPk.ToString()));
                    NL_user.AppendChild(NL_tag_userPk);

                    XmlNode NL_tag6 = doc.CreateElement(X_PACSUSERPROFILEPK);
                    NL_tag6.AppendChild(doc.CreateTextNode(user.pacsUserProfilePk.ToString()));
                    NL_user.AppendChild(NL_tag6);

                    XmlNode NL_tag7 = doc.CreateElement(X_IPADDRESS);
                    NL_tag7.AppendChild(doc.CreateTextNode(user.address));
                    NL_user.AppendChild(NL_tag7);
                }
            }
        }
        /// <summary>
        /// Order is command id, status, group key, then the user elements; any exception gives
        /// null.
        /// </summary>
        public override byte[] GetXml()
        {
            byte[] retval = null;
            XmlDocument doc = null;
            XmlNode commandNode = null;

            try
            {
                CreateInitialXml(ref doc, ref commandNode);
                AddXmlElementLevel2(ref doc, ref commandNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref doc, ref commandNode, X_STATUS, StatusResultId2Str());
                AddXmlElementLevel2(ref doc, ref commandNode, X_PK, GroupPk.ToString());
                AddUserGroup(ref doc, ref commandNode);
                retval = XmlDocument2ByteArray(doc);
            }
            catch (System.Exception e)
            {
                retval = null;
            }
            return retval;
        }
        /// <summary>
        /// Replaces the list with a new one and reads every child of the given element that has the
        /// given tag. The try inside the loop means a user whose reading throws is left out while
        /// the others are still added: for three user elements where reading the second throws, the
        /// list ends with two users.
        /// </summary>
        private void InitUserNameFromXml(System.Xml.Linq.XElement abstracts, String tag)
        {
            this.userCol = null;
            this.userCol = new List<UserStatus>();
            var users = from el in abstracts.Elements(tag)
                        select el;
            foreach (var userel in users)
            {
                try
                {
                    UserStatus st = new UserStatus();
                    String name = this.GetXmlValueString(userel, X_USERNAME);
                    st.UserName = name;                    
                    st.UserPk = this.GetXmlValueDecimal(userel, X_USERPK);
                    st.pacsUserProfilePk = this.GetXmlValueDecimal(userel, X_PACSUSERPROFILEPK);
                    String address = this.GetXmlValueString(userel, X_IPADDRESS);
                    st.address = address;

                    userCol.Add(st);
                }
                catch (Exception)
                {
                    
                
                }
            }
        }

        /// <summary>
        /// A matching command id restores status, key and users; otherwise, or on an exception
        /// outside the per-user loop, the three-argument Init resets the message with a Fail
        /// status.
        /// </summary>
        protected override void InitfromXmlInternal(System.Xml.Linq.XElement abstracts, ZalsaNex.DraneRenRemoteCmd cmd)
        {
            try
            {
                this.CommandId = cmd;
                if (this.CommandId == DraneRenRemoteCmd.GetUsersByIGRespCmd)
                {
                    int stVal = GetXmlValueInt(abstracts, X_STATUS);
                    this.StatusResultId = (DraneRenRemoteCmdResult)(stVal);
                    this.GroupPk = GetXmlValueDecimal(abstracts, X_PK);
                    this.InitUserNameFromXml(abstracts, X_USER);
                }
                else
                    this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);

            }
            catch (System.Exception e)
            {
                this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }

    }

    
}
