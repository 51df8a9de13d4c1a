/*
 * Defines a request that names an institution and a group and carries a list of device icon
 * records, plus the DeviceIcon_Struct record it uses. GetXml writes the command id, status,
 * institution and group names, then one list element holding one device element per record.
 * InitfromXmlInternal reads these back and rebuilds the list through GetDeviceIcons. Only the
 * command, key, type and version of each record travel in this request's XML; the device name and
 * icon bytes are not written.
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
    public class GetUsers2Req : BaseMessage<GetUsers2Req>
    {
        /// <summary>
        /// AddDeviceIcons enumerates this list without a null check, so a null list makes GetXml
        /// return null.
        /// </summary>
        public List<DeviceIcon_Struct> devIconCol;
        public String InstitutionName;
        public String GroupName;

        public GetUsers2Req()
        {
            CommandId = DraneRenRemoteCmd.GetUsers2ReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            devIconCol = new List<DeviceIcon_Struct>();
            InstitutionName = "";
            GroupName = "";
        }

        /// <summary>
        /// The list is stored as given, not copied, so later changes the caller makes to it appear
        /// in the next GetXml; status is set to NoStatus.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, List<DeviceIcon_Struct> devicons, String institutionName, String groupName)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this.devIconCol = devicons;
            this.InstitutionName = institutionName;
            this.GroupName = groupName;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }
        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }
       
        /// <summary>
        /// Each device element holds four children in a fixed mapping: X_TAG1 the command as an
        /// integer, X_TAG2 the key text, X_TAG3 the type as an integer, X_TAG4 the version.
        /// GetDeviceIcons reads the same mapping, so the two must change together. An empty list
        /// still writes an empty list element.
        /// </summary>
        private void AddDeviceIcons(ref XmlDocument doc, ref XmlNode commandNode)
        {
            XmlNode NL_devicons = doc.CreateElement(X_LIST);
            foreach (DeviceIcon_Struct devIcon in this.devIconCol)
            {
                XmlNode NL_dev = doc.CreateElement(X_DEVICE);
                XmlNode NL_tag1 = doc.CreateElement(X_TAG1);
                // Enums are written as their integer value, for example a command with value 2
                // becomes "2", and are cast back from int on read.
                NL_tag1.AppendChild(doc.CreateTextNode((int)(devIcon.command) + ""));
                NL_dev.AppendChild(NL_tag1);
                XmlNode NL_tag2 = doc.CreateElement(X_TAG2);
                NL_tag2.AppendChild(doc.CreateTextNode(devIcon.Pk));
                NL_dev.AppendChild(NL_tag2);
                XmlNode NL_tag3 = doc.CreateElement(X_TAG3);
                NL_tag3.AppendChild(doc.CreateTextNode((int)(devIcon.type) + ""));
                NL_dev.AppendChild(NL_tag3);
                XmlNode NL_tag4 = doc.CreateElement(X_TAG4);
                NL_tag4.AppendChild(doc.CreateTextNode(devIcon.Version + ""));
                NL_dev.AppendChild(NL_tag4);
                NL_devicons.AppendChild(NL_dev);
            }
            commandNode.AppendChild(NL_devicons);
        }
        /// <summary>
        /// Replaces the list with a fresh one before reading. If the list element is missing,
        /// Element returns null and building the query throws, which the caller's catch turns into
        /// a Fail status.
        /// </summary>
        private void GetDeviceIcons(ref XElement abstracts)
        {
            this.devIconCol = null;
            this.devIconCol = new List<DeviceIcon_Struct>();
            var devicons = from el in abstracts.Element(X_LIST).Elements(X_DEVICE)
                            select el;
            foreach (var devicon in devicons)
            {
                DeviceIcon_Struct st = new DeviceIcon_Struct();
                st.command = (DeviceIcon_Com)this.GetXmlValueInt(devicon, X_TAG1);
                st.Pk = this.GetXmlValueString(devicon, X_TAG2);
                st.type = (DeviceIcon_Type)this.GetXmlValueInt(devicon, X_TAG3);
                st.Version = this.GetXmlValueInt(devicon, X_TAG4);
                devIconCol.Add(st);

            }

        }
        /// <summary>
        /// Element order is command id, status, institution, group, then the icon list; any
        /// exception returns null instead of a byte array.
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
                AddXmlElementLevel2(ref doc, ref commandNode, X_INSTNAME, InstitutionName);
                AddXmlElementLevel2(ref doc, ref commandNode, X_GROUPNAME, GroupName);
                AddDeviceIcons(ref doc, ref commandNode);

                retval = XmlDocument2ByteArray(doc);
            }
            catch (System.Exception e)
            {
                retval = null;
            }
            return retval;
        }
        /// <summary>
        /// A matching command id restores status, names and icons; otherwise, or on any read error,
        /// the three-argument Init resets the message to unknown endpoints with a Fail status,
        /// while CommandId keeps the value passed in.
        /// </summary>
        protected override void InitfromXmlInternal(System.Xml.Linq.XElement abstracts, ZalsaNex.DraneRenRemoteCmd cmd)
        {
            try
            {
                this.CommandId = cmd;
                if (this.CommandId == DraneRenRemoteCmd.GetUsers2ReqCmd)
                {
                    int stVal = GetXmlValueInt(abstracts, X_STATUS);
                    this.StatusResultId = (DraneRenRemoteCmdResult)(stVal);
                    this.InstitutionName = GetXmlValueString(abstracts, X_INSTNAME);
                    this.GroupName = GetXmlValueString(abstracts, X_GROUPNAME);
                    this.GetDeviceIcons(ref abstracts);
                }
                else
                    this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
            catch (Exception e)
            {
                this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
           
    }

    /// <summary>
    /// One device icon entry; as a value type, a copy read out of a list is independent, so
    /// changing it does not change the list element. Which properties reach the XML depends on the
    /// message: this request writes four, GetUsers2Resp writes all six.
    /// </summary>
    [Serializable]
    public struct DeviceIcon_Struct
    {
        public String DeviceName { get; set; }
        public String Pk { get; set; }
        public DeviceIcon_Type type { get; set; }
        public int Version { get; set; }
        /// <summary>
        /// Raw icon bytes; GetUsers2Resp carries them as Base64 text.
        /// </summary>
        public byte[] Icon { get; set; }        
        public DeviceIcon_Com command { get; set; }
    }
}
