/*
 * Defines a device name-and-state pair, and a notification describing a change to a user: previous
 * and new name, keys, online status, notification type, profile key, address and device list.
 * GetXml writes the scalar fields under generic tag elements, with old name, new name, status and
 * notification type in tags one to four, then a device list. InitfromXmlInternal reads the tags
 * back with the same mapping, so both sides must agree on which tag holds what. Devices travel as
 * alternating name and state elements in one list and are paired up again by position when read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Runtime.Serialization.Formatters.Binary;

namespace ZalsaNex
{
    [Serializable]
    public class DeviceItem: IComparable<DeviceItem>
    {
        public string DeviceName { get; set; }
        public bool DeviceState { get; set; }

        public DeviceItem(string name, bool state)
        {
            DeviceName = name;
            DeviceState = state;
        }

        /// <summary>
        /// Orders by DeviceName alone with string.CompareTo, so sorting ignores DeviceState. A null
        /// name on this item, or a null obj, throws NullReferenceException.
        /// </summary>
        public int CompareTo(DeviceItem obj)
        {
            return DeviceName.CompareTo(obj.DeviceName);
        }
    }
    [Serializable()]
    public class UserUpdateNotif : BaseMessage<UserUpdateNotif>
    {
        public UserUpdateNotif() : base()
        {
            base.CommandId = DraneRenRemoteCmd.UserUpdateNotifCmd;
            base.SourceEndpoint = ApplicationEndpoint.Unknown;
            base.DestinationEndpoint = ApplicationEndpoint.Unknown;
            InstPk = -1;
            GroupPk = 0;
            old_UserName = "";
            UserName = "";
            UserPk = 0;
            userStatus = OnlineStatus.Offline;
            devices = new List<DeviceItem>();
            NotifType = UpdateNotifType.None;
            pacsUserProfilePk = 0;
            address = "";
        }
        /// <summary>
        /// Keeps the caller's device list by reference, so the caller's later edits show here, and
        /// marks the status Success.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
                         decimal instpk, decimal groupPk, string old_name, string new_name, 
                         OnlineStatus status, List<DeviceItem> deviceitems, UpdateNotifType notiftype, 
                         decimal profilePk, string ipAddress, decimal userPk)
        {
            base.SourceEndpoint = sourceEndpoint;
            base.DestinationEndpoint = destinationEndpoint;
            InstPk = instpk;
            GroupPk = groupPk;
            old_UserName = old_name;
            UserName = new_name;
            UserPk = userPk;
            userStatus = status;
            devices = deviceitems;
            NotifType = notiftype;
            pacsUserProfilePk = profilePk;
            address = ipAddress;
            base.StatusResultId = DraneRenRemoteCmdResult.Success;
        }
        public override byte[] GetTransportByteStream()
        {
            return base.GetByteStream(this);
        }

        /// <summary>
        /// Each device adds two sibling elements to the same list, name then state, giving name,
        /// state, name, state. The state is bool.ToString text, True or False. The list element is
        /// appended even when there are no devices.
        /// </summary>
        private void AddDevices(ref XmlDocument doc, ref XmlNode commandNode)
        {
            XmlNode listNode = doc.CreateElement(X_LIST);

            if (devices != null && devices.Count > 0)
            {
                foreach (DeviceItem xDevice in devices)
                {
                    XmlNode deviceNameNode = doc.CreateElement(X_TAG1);
                    deviceNameNode.AppendChild(doc.CreateTextNode(xDevice.DeviceName));
                    listNode.AppendChild(deviceNameNode);

                    XmlNode deviceStateNode = doc.CreateElement(X_TAG2);
                    deviceStateNode.AppendChild(doc.CreateTextNode(xDevice.DeviceState.ToString()));
                    listNode.AppendChild(deviceStateNode);
                }
            }
            commandNode.AppendChild(listNode);
        }

        /// <summary>
        /// Rebuilds devices in two passes. Every name element first becomes a device with state
        /// false. The state elements are then applied by position, but only if their count equals
        /// the device count. With three names and two states, all three devices keep false.
        /// </summary>
        private void GetDevices(ref XElement listNode)
        {
            devices = null;
            devices = new List<DeviceItem>();
            // abstracts.Element returns null when no list exists, in which case devices stays an
            // empty list.
            if (listNode != null)
            {
	            IEnumerable<XElement> groupQuery = from el in listNode.Elements(X_TAG1)
	                                               select el;

	            foreach (XElement el in groupQuery)
	            {
	                devices.Add(new DeviceItem(el.Value, false));
	            }

	            IEnumerable<XElement> groupQuery2 = from el in listNode.Elements(X_TAG2)
	                                               select el;

	            if (groupQuery2.ToList().Count == devices.Count)
	            {
	                int count = 0;
	                foreach (XElement el in groupQuery2)
	                {
	                    // Convert.ToBoolean reads True or False text without regard to case. Any
	                    // other text throws, which ends parsing in InitfromXmlInternal's catch.
	                    devices[count].DeviceState = Convert.ToBoolean(el.Value);
	                    count++;
	                }
	            }
            }
        }
        /// <summary>
        /// InstPk and GroupPk are converted with ToString, while pacsUserProfilePk and UserPk are
        /// passed as decimals. An exception anywhere makes the method return null.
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

                AddXmlElementLevel2(ref doc, ref commandnode, X_INSTPK, InstPk.ToString());
                AddXmlElementLevel2(ref doc, ref commandnode, X_PK, GroupPk.ToString());
                AddXmlElementLevel2(ref doc, ref commandnode, X_TAG1, old_UserName);
                AddXmlElementLevel2(ref doc, ref commandnode, X_TAG2, UserName);
                // Status and notification type travel as their integer enum values, which
                // InitfromXmlInternal casts back.
                AddXmlElementLevel2(ref doc, ref commandnode, X_TAG3, ((int)userStatus).ToString());
                AddXmlElementLevel2(ref doc, ref commandnode, X_TAG4, ((int)NotifType).ToString());
                AddXmlElementLevel2(ref doc, ref commandnode, X_PACSUSERPROFILEPK, pacsUserProfilePk);
                AddXmlElementLevel2(ref doc, ref commandnode, X_IPADDRESS, address);
                AddXmlElementLevel2(ref doc, ref commandnode, X_USERPK, UserPk);

                AddDevices(ref doc, ref commandnode);

                buffer = XmlDocument2ByteArray(doc);
            }
            catch
            {
                buffer = null;
            }
            return buffer;
        }
        /// <summary>
        /// cmd is stored first, so after a mismatch CommandId keeps the received value. An
        /// exception from any getter or from a state value leaves earlier fields set and then
        /// resets through the base Init with Fail.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;
                if (CommandId == DraneRenRemoteCmd.UserUpdateNotifCmd)
                {
                    int stat = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)stat;

                    InstPk = GetXmlValueDecimal(abstracts, X_INSTPK);
                    GroupPk = GetXmlValueDecimal(abstracts, X_PK);
                    old_UserName = GetXmlValueString(abstracts, X_TAG1);
                    UserName = GetXmlValueString(abstracts, X_TAG2);
                    userStatus = (OnlineStatus)GetXmlValueInt(abstracts, X_TAG3);
                    NotifType = (UpdateNotifType)GetXmlValueInt(abstracts, X_TAG4);
                    pacsUserProfilePk = GetXmlValueDecimal(abstracts, X_PACSUSERPROFILEPK);
                    address = GetXmlValueString(abstracts, X_IPADDRESS);
                    UserPk = GetXmlValueDecimal(abstracts, X_USERPK);

                    XElement elmen = abstracts.Element(X_LIST);
                    GetDevices(ref elmen); 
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
        public decimal InstPk;

        public decimal GroupPk;
        public string old_UserName;
        public string UserName;
        public decimal UserPk;
        public OnlineStatus userStatus;
        public List<DeviceItem> devices;
        public UpdateNotifType NotifType;
        public decimal pacsUserProfilePk;
        public string address;
    }
}
