/*
 * Sends a batch of user-to-group membership changes, each pairing a user key and a group key with
 * a UserGroup_Command. GetXml writes the command id and status, then AddUserGroups nests one user
 * element per entry inside a single list element. On receipt, InitfromXmlInternal finds that list
 * and GetUserGroups rebuilds the entries from it. Entries whose command is None are dropped while
 * writing. Exceptions are caught on both sides: writing returns null and reading sets Fail.
 */
using System;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

using System.Xml;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Collections.Generic;

namespace ZalsaNex
{
    [Serializable]
    public class UpdateUserGroupsReq : BaseMessage<UpdateUserGroupsReq>
    {
        /// <summary>
        /// Starts as an empty list from the constructor; Init may replace it with the caller's
        /// list, including null.
        /// </summary>
        public List<UserGroup_Object> UserGroups;

        public UpdateUserGroupsReq()
        {
            CommandId = DraneRenRemoteCmd.UpdateUserGroupsReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            UserGroups = new List<UserGroup_Object>();

        }

        public void Init(ApplicationEndpoint sourceEndpoint, 
            ApplicationEndpoint destinationEndpoint,
            List<UserGroup_Object> usergroups)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            // Stores the caller's list reference, not a copy, so edits to that list after Init
            // change the next GetXml output.
            UserGroups = usergroups;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;

        }

        public override Byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        void AddUserGroups(ref System.Xml.XmlDocument doc, ref System.Xml.XmlNode commandNode)
        {
            // The list element is appended even when UserGroups is null or empty, so a message
            // built here always carries exactly one list.
            System.Xml.XmlNode root = doc.CreateElement(X_LIST);
            commandNode.AppendChild(root);

            if (UserGroups != null && UserGroups.Count > 0)
            {
                foreach ( UserGroup_Object user in UserGroups)
                {
                    // Example: from four entries where two have command None, only two user
                    // elements are written.
                    if (user.command != UserGroup_Command.None)
                    {
                        //Code to create UserGroups elements 
                        System.Xml.XmlNode userNode = doc.CreateElement(X_USER);
                        System.Xml.XmlNode pkNode = doc.CreateElement(X_PK);
                        
                        // userPk is written under X_PK and groupPk under X_GROUPPK; GetUserGroups
                        // reads them back under the same names.
                        pkNode.AppendChild(doc.CreateTextNode(user.userPk.ToString()));
                        userNode.AppendChild(pkNode);

                        System.Xml.XmlNode groupPKNode = doc.CreateElement(X_GROUPPK);
                        groupPKNode.AppendChild(doc.CreateTextNode(user.groupPk.ToString()));
                        userNode.AppendChild(groupPKNode);

                        System.Xml.XmlNode usage1Node = doc.CreateElement(X_TAG1);
                        // The command travels as its integer value and is cast back to
                        // UserGroup_Command on read.
                        usage1Node.AppendChild(doc.CreateTextNode(((Int32)user.command).ToString()));
                        userNode.AppendChild(usage1Node);

                        root.AppendChild(userNode);
                    }
                }
            }
        }
        void GetUserGroups(ref System.Xml.Linq.XElement listNode)
        {
            // Earlier contents are discarded, so UserGroups holds only the entries this message
            // carries.
            UserGroups = null;
            UserGroups = new List<UserGroup_Object>();

            // Only direct user children of the list element are read; other child elements are
            // ignored.
            IEnumerable<XElement> users = from el in listNode.Elements(X_USER) select el;
            foreach (XElement el in users)
            {
                UserGroup_Object user = new UserGroup_Object();
                user.userPk = GetXmlValueDecimal(el, X_PK);
                user.groupPk = GetXmlValueDecimal(el, X_GROUPPK);
                user.command = (UserGroup_Command)GetXmlValueInt(el, X_TAG1);
                UserGroups.Add(user);
            }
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
                AddUserGroups(ref xmlDoc, ref commandNode);
                retByte = base.XmlDocument2ByteArray(xmlDoc);
            }
            catch { retByte = null; }

            return retByte;

        }

        protected override void InitfromXmlInternal(System.Xml.Linq.XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;
                if (CommandId == DraneRenRemoteCmd.UpdateUserGroupsReqCmd)
                {
                    Int32 resId = GetXmlValueInt(abstracts, this.X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)resId;
                    IEnumerable<XElement> listNodes = from el in abstracts.Elements(X_LIST) select el;
                    XElement[] listNodeArray = listNodes.ToArray();
                    // With no list element, or with more than one, UserGroups is left unchanged,
                    // which for a fresh object means the constructor's empty list.
                    if (listNodeArray != null && listNodeArray.Length == 1)
                    {
                        GetUserGroups(ref listNodeArray[0]);
                    }
                }
                else
                {
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // Entries added before an exception stay in UserGroups while the status becomes
                // Fail.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }

    }

}
