using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    /// <summary>
    /// One group entry of GetGroupsByIResp. Groups sort by GroupName first, then by Pk, so two
    /// groups with the same name are ordered by Pk.
    /// </summary>
    [Serializable]
    public class GroupStatus : IComparable<GroupStatus>
    {
        public String GroupName { get; set; }
        public Decimal Pk { get; set; }
        public String Description { get; set; }
        public GroupStatus()
        {
            GroupName = "";
            Pk = 0;
            Description = "";
        }
        public GroupStatus(String name, Decimal pk, String desc)
        {
            GroupName = name;
            Pk = pk;
            Description = desc;
        }
        /// <summary>
        /// obj must not be null. String.Compare uses the current culture, and a null name sorts
        /// before any non-null name. Example: ("A", 5) against ("A", 3) has equal names, so the Pk
        /// step decides and the result is positive.
        /// </summary>
        public int CompareTo(GroupStatus obj)
        {
            int nameOrder = String.Compare(this.GroupName, obj.GroupName);

            return nameOrder != 0 ? nameOrder : this.Pk.CompareTo(obj.Pk);
        }
    }
    /// <summary>
    /// Reply carrying one institution and its groups. Group elements sit directly under the command
    /// node with no list wrapper, so GetGroups reads them from the same node as the institution
    /// fields.
    /// </summary>
    [Serializable]
    public class GetGroupsByIResp : BaseMessage<GetGroupsByIResp>
    {
        public Decimal InstitutionPk;
        public String InstitutionName;
        public List<GroupStatus> _groupStatusCol;
        public GetGroupsByIResp()
        {
            CommandId = DraneRenRemoteCmd.GetGroupsByIRespCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            InstitutionPk = 0;
            InstitutionName = "";
            _groupStatusCol = new List<GroupStatus>();
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            DraneRenRemoteCmdResult statusResultId, 
            Decimal instPk, String instName,
            List<GroupStatus> groupStatusCol)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            StatusResultId = statusResultId;

            InstitutionPk = instPk;
            InstitutionName = instName;
            // The caller's list is stored, not copied, so later changes to it show up in the next
            // GetXml. A null list sends no groups.
            _groupStatusCol = groupStatusCol;

        }

        #region Transport Methods
        public override Byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        private void AddGroups(ref XmlDocument doc, ref XmlNode commandNode)
        {
            if (_groupStatusCol != null && _groupStatusCol.Count > 0)
            {
                XmlNode groupNode;
                XmlNode nameNode;
                XmlNode pkNode;
                foreach (GroupStatus gs in _groupStatusCol)
                {
                    groupNode = doc.CreateElement(X_GROUP);
                    commandNode.AppendChild(groupNode);

                    nameNode = doc.CreateElement(X_GROUPNAME);
                    nameNode.AppendChild(doc.CreateTextNode(gs.GroupName));
                    groupNode.AppendChild(nameNode);

                    pkNode = doc.CreateElement(X_PK);
                    pkNode.AppendChild(doc.CreateTextNode(gs.Pk.ToString()));
                    groupNode.AppendChild(pkNode);
                }
            }
        }
        /// <summary>
        /// Always replaces the collection, so groups from an earlier parse never remain.
        /// </summary>
        private void GetGroups(ref XElement abstracts)
        {
            _groupStatusCol = null;
            _groupStatusCol = new List<GroupStatus>();

            var results = abstracts.Elements(X_GROUP).Select(e => e);
            GroupStatus gs;
            XElement nameElement;
            XElement pkElement;
            foreach (var group in results)
            {
                // A group missing its name or pk element throws here and is skipped alone. The
                // remaining groups are still read.
                try
                {
                    gs = new GroupStatus();

                    nameElement = group.Element(X_GROUPNAME);
                    gs.GroupName = nameElement.Value;

                    pkElement = group.Element(X_PK);
                    gs.Pk = String2Decimal(pkElement.Value);
                    
                    _groupStatusCol.Add(gs);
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
            // Any failure while building returns null, never a partial byte array.
            try
            {
                CreateInitialXml(ref xml, ref commandNode);
                AddXmlElementLevel2(ref xml, ref commandNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref xml, ref commandNode, X_STATUS, StatusResultId2Str());

                AddXmlElementLevel2(ref xml, ref commandNode, X_PK, InstitutionPk.ToString());
                AddXmlElementLevel2(ref xml, ref commandNode, X_INSTNAME, InstitutionName);

                AddGroups(ref xml, ref commandNode);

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

                // A message with another command id, or one that throws while parsing, is reset to
                // a Fail status with Unknown endpoints.
                if (CommandId == DraneRenRemoteCmd.GetGroupsByIRespCmd)
                {
                    int statusReturnVal = GetXmlValueInt(abstracts, X_STATUS);
                    // The cast does not check that the number is a defined result value.
                    StatusResultId = (DraneRenRemoteCmdResult)statusReturnVal;

                    InstitutionPk = GetXmlValueDecimal(abstracts, X_PK);
                    InstitutionName = GetXmlValueString(abstracts, X_INSTNAME);

                    GetGroups(ref abstracts);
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
