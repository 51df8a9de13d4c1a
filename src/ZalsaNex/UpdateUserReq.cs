/*
 * Carries a request to update a user's record: key, login name, password, profile key, contact and
 * address fields, plus device keys and group membership changes. Init fills the fields. GetXml
 * writes them as child elements of a command node, followed by two list elements: devices first,
 * then groups. InitfromXmlInternal reads them back and relies on that same order to tell the two
 * lists apart. GetTransportByteStream passes the whole object to the base byte stream method. Both
 * XML paths swallow exceptions: writing returns null, and reading resets the message to a failed
 * status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Runtime.Serialization.Formatters.Binary;

namespace ZalsaNex
{
    [Serializable()]
    public class UpdateUserReq : BaseMessage<UpdateUserReq>
    {
        /// <summary>
        /// These defaults hold when Init is never called: key -1, profile key 0, empty strings
        /// rather than null, and empty (not null) lists.
        /// </summary>
        public UpdateUserReq() : base()
        {
            base.CommandId = DraneRenRemoteCmd.UpdateUserReqCmd;
            base.SourceEndpoint = ApplicationEndpoint.Unknown;
            base.DestinationEndpoint = ApplicationEndpoint.Unknown;
            UserPk = -1;
            UserName = "";
            Password = "";
            pacsUserProfilePk = 0;
            FullName = "";
            Email = "";
            Phone = "";
            Street1 = "";
            Street2 = "";
            Country = "";
            City = "";
            Stateprov = "";
            Zip = "";

            Devices = new List<decimal>();
            UserGroups = new List<UserGroup_Object>();
        }
        /// <summary>
        /// Stores the given lists by reference, so later changes the caller makes to them show up
        /// in this message. The status is reset to NoStatus, while CommandId keeps the value the
        /// constructor set.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
                        decimal userpk,
                        string userName,
                        string password,
                        decimal pupPk,
                        string fullname,
                        string email, string phone,
                        string street1,
                        string street2,
                        string country,
                        string city,
                        string stateprov,
                        string zip,
                        List<decimal> devices,
                        List<UserGroup_Object> usergroups)
        {
            base.SourceEndpoint = sourceEndpoint;
            base.DestinationEndpoint = destinationEndpoint;
            UserPk = userpk;
            UserName = userName;
            Password = password;
            pacsUserProfilePk = pupPk;
            FullName = fullname;
            Email = email;
            Phone = phone;
            Street1 = street1;
            Street2 = street2;
            Country = country;
            City = city;
            Stateprov = stateprov;
            Zip = zip;

            Devices = devices;
            UserGroups = usergroups;
            
            base.StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }
        public override byte[] GetTransportByteStream()
        {
            return base.GetByteStream(this);
        }

        /// <summary>
        /// Writes one list element holding a key element per device, each as decimal.ToString text.
        /// For devices 5 and 12, the list holds two key elements with text 5 and 12. With a null or
        /// empty list, the list element is still appended, empty, so the reader always finds two
        /// lists.
        /// </summary>
        private void AddDevices(ref XmlDocument doc, ref XmlNode commandNode)
        {
            XmlNode listNode = doc.CreateElement(X_LIST);

            if (Devices != null && Devices.Count > 0)
            {
                foreach (decimal device in Devices)
                {
                    XmlNode deviceNode = doc.CreateElement(X_PK);
                    deviceNode.AppendChild(doc.CreateTextNode(device.ToString()));
                    listNode.AppendChild(deviceNode);
                }
            }
            commandNode.AppendChild(listNode);
        }
        /// <summary>
        /// Works like AddDevices, but each entry is a group element holding the group key and the
        /// command as its integer enum value. Groups whose command is None are left out and never
        /// reach the receiver. The list element is appended even when no group qualifies, which
        /// keeps the two-list layout.
        /// </summary>
        private void AddUserGroups(ref XmlDocument doc, ref XmlNode commandNode)
        {
            XmlNode listNode = doc.CreateElement(X_LIST);

            if (UserGroups != null && UserGroups.Count > 0)
            {
                foreach (UserGroup_Object uGroup in UserGroups)
                {
                    if (uGroup.command != UserGroup_Command.None)
                    {
                        XmlNode groupNode = doc.CreateElement(X_GROUP);
                        XmlNode groupPkNode = doc.CreateElement(X_PK);
                        groupPkNode.AppendChild(doc.CreateTextNode(uGroup.groupPk.ToString()));
                        groupNode.AppendChild(groupPkNode);

                        XmlNode groupCmdNode = doc.CreateElement(X_TAG1);
                        groupCmdNode.AppendChild(doc.CreateTextNode(((int)(uGroup.command)).ToString()));
                        groupNode.AppendChild(groupCmdNode);

                        listNode.AppendChild(groupNode);
                    }
                }
            }
            commandNode.AppendChild(listNode);
        }
        /// <summary>
        /// Replaces Devices with a fresh list built from the key children of the given list
        /// element, in document order. A value that fails Convert.ToDecimal is dropped by the empty
        /// catch and reading goes on, so the texts 5, abc, 12 yield the list 5, 12.
        /// </summary>
        private void GetDevices(ref XElement listNode)
        {
            Devices = null;
            Devices = new List<decimal>();

            IEnumerable<XElement> groupQuery = from el in listNode.Elements(X_PK)
                                               select el;

            foreach (XElement el in groupQuery)
            {
                try
                {
                    decimal devicepk = Convert.ToDecimal(el.Value);
                    Devices.Add(devicepk);
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Rebuilds UserGroups from each group child. Unlike GetDevices there is no per-item catch,
        /// so an exception from the value getters ends the whole read and lands in
        /// InitfromXmlInternal's catch. The cast accepts any integer, including ones with no named
        /// enum member.
        /// </summary>
        private void GetUserGroups(ref XElement listNode)
        {
            UserGroups = null;
            UserGroups = new List<UserGroup_Object>();

            IEnumerable<XElement> groupQuery = from el in listNode.Elements(X_GROUP)
                                               select el;
            foreach (XElement el in groupQuery)
            {
                UserGroup_Object group = new UserGroup_Object();
                group.groupPk = GetXmlValueDecimal(el, X_PK);
                group.command = (UserGroup_Command)GetXmlValueInt(el, X_TAG1);
                UserGroups.Add(group);
            }
        }
        /// <summary>
        /// Element order matters only for the two lists at the end: devices must come before groups
        /// because InitfromXmlInternal takes the first list as devices. Any exception while
        /// building the document makes the method return null rather than throw.
        /// </summary>
        public override byte[] GetXml()
        {
            byte[] buffer = null;
            XmlDocument doc = null;
            XmlNode commandnode = null;

            try
            {
                CreateInitialXml(ref doc, ref commandnode);

                AddXmlElementLevel2(ref doc, ref commandnode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref doc, ref commandnode, X_STATUS, StatusResultId2Str());

                AddXmlElementLevel2(ref doc, ref commandnode, X_PK, UserPk);
                AddXmlElementLevel2(ref doc, ref commandnode, X_USERNAME, UserName);
                AddXmlElementLevel2(ref doc, ref commandnode, X_PASSWORD, Password);
                AddXmlElementLevel2(ref doc, ref commandnode, X_PACSUSERPROFILEPK, pacsUserProfilePk);
                AddXmlElementLevel2(ref doc, ref commandnode, X_FULLNAME, FullName);
                AddXmlElementLevel2(ref doc, ref commandnode, X_EMAIL, Email);
                AddXmlElementLevel2(ref doc, ref commandnode, X_PHONE, Phone);
                AddXmlElementLevel2(ref doc, ref commandnode, X_STREET1, Street1);
                AddXmlElementLevel2(ref doc, ref commandnode, X_STREET2, Street2);
                AddXmlElementLevel2(ref doc, ref commandnode, X_COUNTRY, Country);
                AddXmlElementLevel2(ref doc, ref commandnode, X_CITY, City);
                AddXmlElementLevel2(ref doc, ref commandnode, X_STATEPROV, Stateprov);
                AddXmlElementLevel2(ref doc, ref commandnode, X_ZIP, Zip);

                AddDevices(ref doc, ref commandnode);
                AddUserGroups(ref doc, ref commandnode);

                buffer = XmlDocument2ByteArray(doc);
            }
            catch
            {
                buffer = null;
            }
            return buffer;
        }
        /// <summary>
        /// CommandId is set from cmd before the check, so on a mismatch it keeps the received
        /// command while the base Init marks the message failed. The same reset happens if any
        /// reader throws, and fields read up to that point stay in place.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;
                if (CommandId == DraneRenRemoteCmd.UpdateUserReqCmd)
                {
                    int stat = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)stat;

                    UserPk = GetXmlValueDecimal(abstracts, X_PK);
                    UserName = GetXmlValueString(abstracts, X_USERNAME);
                    Password = GetXmlValueString(abstracts, X_PASSWORD);
                    pacsUserProfilePk = GetXmlValueDecimal(abstracts, X_PACSUSERPROFILEPK);
                    FullName = GetXmlValueString(abstracts, X_FULLNAME);
                    Email = GetXmlValueString(abstracts, X_EMAIL);
                    Phone = GetXmlValueString(abstracts, X_PHONE);
                    Street1 = GetXmlValueString(abstracts, X_STREET1);
                    Street2 = GetXmlValueString(abstracts, X_STREET2);
                    Country = GetXmlValueString(abstracts, X_COUNTRY);
                    City = GetXmlValueString(abstracts, X_CITY);
                    Stateprov = GetXmlValueString(abstracts, X_STATEPROV);
                    Zip = GetXmlValueString(abstracts, X_ZIP);

                    IEnumerable<XElement> groupQuery = from el in abstracts.Elements(X_LIST)
                                                       select el;
                    XElement[] elymnts = groupQuery.ToArray<XElement>();
                    // The lists are read only when exactly two are present, the first as devices
                    // and the second as groups, matching GetXml's order. With zero, one or three
                    // lists, Devices and UserGroups both keep their previous values.
                    if (elymnts != null && elymnts.Length == 2)
                    {
                        GetDevices(ref elymnts[0]);
                        GetUserGroups(ref elymnts[1]);
                    }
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
        public decimal UserPk;
        public string UserName;
        public string Password;
        public decimal pacsUserProfilePk;
        public string FullName;
        public string Email;
        public string Phone;
        public string Street1;
        public string Street2;
        public string Country;
        public string City;
        public string Stateprov;
        public string Zip;
        /// <summary>
        /// Device keys as decimals; unreadable entries are dropped when parsing, as GetDevices
        /// shows.
        /// </summary>
        public List<decimal> Devices;
        public List<UserGroup_Object> UserGroups;
    }
}
