/*
 * Carries the reply listing the views of a group: the group's key plus a list of pairs, each
 * linking a group A to a group B in an institution. GetXml writes the key and then one X_GROUP
 * element per pair through AddGroupViews. InitfromXmlInternal reads the key and rebuilds the list
 * through GetGroupViews. Each pair's command value never goes on the wire: it is dropped when
 * writing and set to None when reading. Entries that fail to parse are skipped one by one, so the
 * list read back can be shorter than the one sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    /// <summary>
    /// One view entry. GroupPk_A and GroupName_A describe one group, and GroupPk_B, GroupName_B and
    /// InstPk_B describe the other group and its institution.
    /// </summary>
    [Serializable]
    public class GroupView_Object
    {
        public Decimal GroupPk_A { get; set; }
        public String GroupName_A { get; set; }
        public Decimal GroupPk_B { get; set; }
        public String GroupName_B { get; set; }
        public Decimal InstPk_B { get; set; }
        /// <summary>
        /// Exists only in memory; AddGroupViews does not write it, and GetGroupViews always sets it
        /// to None.
        /// </summary>
        public GroupView_Command command { get; set; }
        public GroupView_Object()
        { }
        /// <summary>
        /// Sets only the two keys and the command, leaving both names null and InstPk_B at 0.
        /// </summary>
        public GroupView_Object(
            Decimal grouppk_a,
            Decimal grouppk_b, GroupView_Command c)
        {
            GroupPk_A = grouppk_a;
            GroupPk_B = grouppk_b;
            command = c;
        }
        public GroupView_Object(
            Decimal grouppk_a, String groupname_a,
            Decimal grouppk_b, String groupname_b,
            Decimal instpk_b, GroupView_Command c)
        {
            GroupPk_A = grouppk_a;
            GroupName_A = groupname_a;
            GroupPk_B = grouppk_b;
            GroupName_B = groupname_b;
            InstPk_B = instpk_b;
            command = c;
        }
    }

    [Serializable]
    public class GetGroupViewsByGResp : BaseMessage<GetGroupViewsByGResp>
    {
        public Decimal GroupPk;
        /// <summary>
        /// The list may be null or empty; AddGroupViews then writes no X_GROUP elements at all.
        /// </summary>
        public List<GroupView_Object> GroupViewCol;

        public GetGroupViewsByGResp()
        {
            CommandId = DraneRenRemoteCmd.GetGroupViewsByGRespCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            GroupPk = -1;
            GroupViewCol = new List<GroupView_Object>();
        }

        /// <summary>
        /// Stores the caller's list reference as is, so changes the caller makes to that list
        /// before GetXml show up in the output.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            DraneRenRemoteCmdResult statusResultId,
            Decimal grouppk, List<GroupView_Object> gvCol)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            StatusResultId = statusResultId;

            GroupPk = grouppk;
            GroupViewCol = gvCol;
        }

        #region Transport Methods
        public override Byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        /// <summary>
        /// Writes each entry as an X_GROUP child of the command node with five children. For a pair
        /// A=(7,"Lab") and B=(9,"Ward") in institution 3, the children are X_GROUPNAME "Lab", X_PK
        /// "7", X_TAG1 "Ward", X_TAG2 "9" and X_TAG3 "3".
        /// </summary>
        private void AddGroupViews(ref XmlDocument doc, ref XmlNode commandNode)
        {
            if (GroupViewCol != null && GroupViewCol.Count > 0)
            {
                XmlNode groupNode;
                XmlNode nameNode;
                XmlNode pkNode;
                XmlNode tag1Node;
                XmlNode tag2Node;
                XmlNode tag3Node;
                foreach (GroupView_Object gv in GroupViewCol)
                {
                    // The group element is attached before it is filled, and the list order is
                    // kept in the document.
                    groupNode = doc.CreateElement(X_GROUP);
                    commandNode.AppendChild(groupNode);

                    nameNode = doc.CreateElement(X_GROUPNAME);
                    nameNode.AppendChild(doc.CreateTextNode(gv.GroupName_A));
                    groupNode.AppendChild(nameNode);

                    pkNode = doc.CreateElement(X_PK);
                    pkNode.AppendChild(doc.CreateTextNode(gv.GroupPk_A.ToString()));
                    groupNode.AppendChild(pkNode);

                    // The three X_TAG elements carry group B's name, group B's key and its
                    // institution's key, in that order; GetGroupViews maps them back the same way.
                    tag1Node = doc.CreateElement(X_TAG1);
                    tag1Node.AppendChild(doc.CreateTextNode(gv.GroupName_B));
                    groupNode.AppendChild(tag1Node);

                    tag2Node = doc.CreateElement(X_TAG2);
                    tag2Node.AppendChild(doc.CreateTextNode(gv.GroupPk_B.ToString()));
                    groupNode.AppendChild(tag2Node);

                    tag3Node = doc.CreateElement(X_TAG3);
                    tag3Node.AppendChild(doc.CreateTextNode(gv.InstPk_B.ToString()));
                    groupNode.AppendChild(tag3Node);
                }
            }
        }
        /// <summary>
        /// Rebuilds GroupViewCol from every direct X_GROUP child, discarding whatever the list held
        /// before.
        /// </summary>
        private void GetGroupViews(ref XElement abstracts)
        {
            GroupViewCol = null;
            GroupViewCol = new List<GroupView_Object>();

            var results = abstracts.Elements(X_GROUP).Select(e => e);
            GroupView_Object gv;
            XElement nameElement;
            XElement pkElement;
            XElement tag1Element;
            XElement tag2Element;
            XElement tag3Element;
            foreach (var group in results)
            {
                // Each entry is parsed inside its own try. If a child is missing, Element returns
                // null and reading its Value throws, so that entry is skipped and the loop goes
                // on. For example, with two groups where the second lacks X_TAG3, only the first
                // is added.
                try
                {
                    gv = new GroupView_Object();

                    nameElement = group.Element(X_GROUPNAME);
                    gv.GroupName_A = nameElement.Value;

                    pkElement = group.Element(X_PK);
                    gv.GroupPk_A = String2Decimal(pkElement.Value);

                    tag1Element = group.Element(X_TAG1);
                    gv.GroupName_B = tag1Element.Value;

                    tag2Element = group.Element(X_TAG2);
                    gv.GroupPk_B = String2Decimal(tag2Element.Value);

                    tag3Element = group.Element(X_TAG3);
                    gv.InstPk_B = String2Decimal(tag3Element.Value);
                    
                    // The command is not transmitted, so every entry read from XML starts at None.
                    gv.command = GroupView_Command.None;

                    GroupViewCol.Add(gv);
                }
                catch
                {
                }
            }
        }
        public override Byte[] GetXml()
        {
            Byte[] retBytes = null;
            XmlDocument xml = null;
            XmlNode commandNode = null;
            try
            {
                CreateInitialXml(ref xml, ref commandNode);
                AddXmlElementLevel2(ref xml, ref commandNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref xml, ref commandNode, X_STATUS, StatusResultId2Str());

                AddXmlElementLevel2(ref xml, ref commandNode, X_PK, GroupPk);

                // The views follow the key under the command node and are written only when the
                // list has entries.
                AddGroupViews(ref xml, ref commandNode);

                retBytes = XmlDocument2ByteArray(xml);
            }
            catch
            {
                retBytes = null;
            }
            return retBytes;
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.GetGroupViewsByGRespCmd)
                {
                    int statusReturnVal = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusReturnVal;

                    GroupPk = GetXmlValueDecimal(abstracts, X_PK);

                    // Runs only after the status and key are read; an exception in those reads
                    // skips the list and falls back to Fail, while bad individual entries are
                    // dropped inside GetGroupViews.
                    GetGroupViews(ref abstracts);
                }
                else
                {
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown,
                        DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown,
                    DraneRenRemoteCmdResult.Fail);
            }
        }
        #endregion Transport Methods
    }
}
