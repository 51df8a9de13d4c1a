/*
 * Sends a batch of group-view changes, each pairing two group keys with a GroupView_Command.
 * GetXml writes the command id and status, then AddGroupViews nests one group element per entry
 * inside a single list element. On receipt, InitfromXmlInternal finds that list and GetGroupViews
 * rebuilds the entries from it. Entries whose command is None are dropped while writing, so the
 * receiver sees only entries that request a change. Exceptions are caught on both sides: writing
 * returns null and reading sets Fail.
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
    public class UpdateGroupViewsReq : BaseMessage<UpdateGroupViewsReq>
    {
        /// <summary>
        /// Starts as an empty list from the constructor; Init can replace it with the caller's own
        /// list, including null.
        /// </summary>
        public List<GroupView_Object> GroupViews;

        public UpdateGroupViewsReq()
        {
            CommandId = DraneRenRemoteCmd.UpdateGroupViewsReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            GroupViews = new List<GroupView_Object>();

        }

        public void Init(ApplicationEndpoint sourceEndpoint, 
         ApplicationEndpoint destinationEndpoint,
            List<GroupView_Object> groupviews)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            // Stores the caller's list reference, not a copy, so later changes to that list appear
            // in the next GetXml.
            GroupViews = groupviews;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;

        }

        public override Byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        void AddGroupViews(ref System.Xml.XmlDocument doc, ref System.Xml.XmlNode commandNode)
        {
            // The list element is appended even when there are no entries, so a message built here
            // always carries exactly one list for the reader to find.
            System.Xml.XmlNode root = doc.CreateElement(X_LIST);
            commandNode.AppendChild(root);

            if (GroupViews != null && GroupViews.Count > 0)
            {
                foreach ( GroupView_Object user in GroupViews)
                {
                    // Example: three entries, one of them with command None, produce a list
                    // element with two group children.
                    if (user.command != GroupView_Command.None)
                    {
                        //Code to create GroupViews elements 
                        System.Xml.XmlNode userNode = doc.CreateElement(X_GROUP);
                        System.Xml.XmlNode pkNode = doc.CreateElement(X_PK);
                        
                        // GroupPk_A is written under X_PK and GroupPk_B under X_GROUPPK;
                        // GetGroupViews reads them back under the same names.
                        pkNode.AppendChild(doc.CreateTextNode(user.GroupPk_A.ToString()));
                        userNode.AppendChild(pkNode);

                        System.Xml.XmlNode groupPKNode = doc.CreateElement(X_GROUPPK);
                        groupPKNode.AppendChild(doc.CreateTextNode(user.GroupPk_B.ToString()));
                        userNode.AppendChild(groupPKNode);

                        System.Xml.XmlNode usage1Node = doc.CreateElement(X_TAG1);
                        // The command travels as its integer value and is cast back to
                        // GroupView_Command on read.
                        usage1Node.AppendChild(doc.CreateTextNode(((Int32)user.command).ToString()));
                        userNode.AppendChild(usage1Node);

                        root.AppendChild(userNode);
                    }
                }
            }
        }
        void GetGroupViews(ref System.Xml.Linq.XElement listNode)
        {
            // Earlier contents are discarded, so the list holds only the entries this message
            // carries.
            GroupViews = null;
            GroupViews = new List<GroupView_Object>();

            // Only the direct group children of the list element are read; other child elements
            // are ignored.
            IEnumerable<XElement> groups = from el in listNode.Elements(X_GROUP) select el;
            foreach (XElement el in groups)
            {
                GroupView_Object user = new GroupView_Object();
                user.GroupPk_A = GetXmlValueDecimal(el, X_PK);
                user.GroupPk_B = GetXmlValueDecimal(el, X_GROUPPK);
                user.command = (GroupView_Command)GetXmlValueInt(el, X_TAG1);
                GroupViews.Add(user);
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
                AddGroupViews(ref xmlDoc, ref commandNode);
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
                if (CommandId == DraneRenRemoteCmd.UpdateGroupViewsReqCmd)
                {
                    Int32 resId = GetXmlValueInt(abstracts, this.X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)resId;
                    IEnumerable<XElement> listNodes = from el in abstracts.Elements(X_LIST) select el;
                    XElement[] listNodeArray = listNodes.ToArray();
                    // With no list element, or with more than one, GroupViews is left as it was,
                    // which for a fresh object is the constructor's empty list.
                    if (listNodeArray != null && listNodeArray.Length == 1)
                    {
                        GetGroupViews(ref listNodeArray[0]);
                    }
                }
                else
                {
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // Entries added before an exception stay in GroupViews while the status becomes
                // Fail.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }

    }

}
