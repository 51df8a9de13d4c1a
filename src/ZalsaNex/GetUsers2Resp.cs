/*
 * Defines the reply to the GetUsers2 request: a group key, a list of device icon records with
 * their images, and a list of users with their online status and per-device states. GetXml writes
 * the command id, status and group key, then two list elements in a fixed order, device icons
 * first and users second. InitfromXmlInternal finds the list elements by position and hands the
 * first to GetDeviceIcons and the second to GetUsers, so the writing order and the reading order
 * must stay the same. Read failures set a Fail status rather than throwing.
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
    public class GetUsers2Resp : BaseMessage<GetUsers2Resp>
    {
       public  Decimal GroupPk;
       /// <summary>
       /// Both lists are held by reference as passed to Init; the writers accept null or empty
       /// lists and still emit an empty list element for each.
       /// </summary>
       public List<DeviceIcon_Struct> deviceIconCol;
       public List<UserStatus> userCol;
       
        public GetUsers2Resp():base()
        {
            CommandId = DraneRenRemoteCmd.GetUsers2RespCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            GroupPk = 0;
            deviceIconCol = new List<DeviceIcon_Struct>();
            userCol = new List<UserStatus>();
        }

        /// <summary>
        /// Stores the caller's lists as given without copying, so both are shared with the caller.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            DraneRenRemoteCmdResult statusResultId, decimal groupPk, List<DeviceIcon_Struct> deviceIcons, List<UserStatus> users)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this.StatusResultId = statusResultId;
            this.GroupPk = groupPk;
            this.deviceIconCol = deviceIcons;
            this.userCol = users;
        }
        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }
        /// <summary>
        /// Each device element carries six children: X_DEVICENAME, X_TAG1 the key, X_TAG2 the type
        /// as an integer, X_TAG3 the version, X_BYTES the icon as Base64 and X_TAG4 the command as
        /// an integer. This mapping differs from GetUsers2Req, where X_TAG1 holds the command. The
        /// list element is appended even with no devices, which keeps the two-list layout the
        /// reader expects.
        /// </summary>
        private void AddDeviceIcons(ref XmlDocument doc, ref XmlNode commandNode)
        {
            XmlNode NL_devicons = doc.CreateElement(X_LIST);
            if (this.deviceIconCol != null && this.deviceIconCol.Count > 0)
            {
                foreach (DeviceIcon_Struct devIcon in this.deviceIconCol)
                {
                    XmlNode NL_dev = doc.CreateElement(X_DEVICE);
                    XmlNode NL_tag_devName = doc.CreateElement(X_DEVICENAME);
                    NL_tag_devName.AppendChild(doc.CreateTextNode(devIcon.DeviceName));
                    NL_dev.AppendChild(NL_tag_devName);
                    XmlNode NL_tag1 = doc.CreateElement(X_TAG1);
                    NL_tag1.AppendChild(doc.CreateTextNode(devIcon.Pk));
                    NL_dev.AppendChild(NL_tag1);
                    XmlNode NL_tag2 = doc.CreateElement(X_TAG2);
                    NL_tag2.AppendChild(doc.CreateTextNode((int)(devIcon.type) + ""));
                    NL_dev.AppendChild(NL_tag2);
                    XmlNode NL_tag3 = doc.CreateElement(X_TAG3);
                    NL_tag3.AppendChild(doc.CreateTextNode(devIcon.Version + ""));
                    NL_dev.AppendChild(NL_tag3);
                    XmlNode NL_tag_icon = doc.CreateElement(X_BYTES);
                    // A null icon makes the Base64 conversion throw; the catch leaves an empty
                    // X_BYTES element so one device without an image does not fail the whole
                    // message.
                    try
                    {
                        String iconStr = Convert.ToBase64String(devIcon.Icon);
                        NL_tag_icon.AppendChild(doc.CreateTextNode(iconStr));
                    }
                    catch (Exception e)
                    {
                    }
                    NL_dev.AppendChild(NL_tag_icon);
                    XmlNode NL_tag_cmd = doc.CreateElement(X_TAG4);
                    NL_tag_cmd.AppendChild(doc.CreateTextNode((int)(devIcon.command)+""));
                    NL_dev.AppendChild(NL_tag_cmd);

                    NL_devicons.AppendChild(NL_dev);
                }
            }
            commandNode.AppendChild(NL_devicons);
        }

        /// <summary>
        /// Takes the list element itself, not the command node, and rebuilds the list from its
        /// device children in document order.
        /// </summary>
        private void GetDeviceIcons(ref XElement listNode)
        {
            this.deviceIconCol = null;
            this.deviceIconCol = new List<DeviceIcon_Struct>();
            var devicons = from el in listNode.Elements(X_DEVICE)
                           select el;
            foreach (var devicon in devicons)
            {
                DeviceIcon_Struct st = new DeviceIcon_Struct();
                st.DeviceName = this.GetXmlValueString(devicon, X_DEVICENAME);
                st.Pk = this.GetXmlValueString(devicon, X_TAG1);
                st.type = (DeviceIcon_Type)this.GetXmlValueInt(devicon, X_TAG2);
                st.Version = this.GetXmlValueInt(devicon, X_TAG3);
                string icon_str = this.GetXmlValueString(devicon, X_BYTES);
                // Text that is not valid Base64 leaves this entry's icon null instead of failing
                // the message; an empty string decodes to an empty array.
                try
                {
                    st.Icon = Convert.FromBase64String(icon_str);
                }
                catch (Exception e)
                {
                    st.Icon = null;
                }
                st.command = (DeviceIcon_Com)this.GetXmlValueInt(devicon, X_TAG4);
                deviceIconCol.Add(st);

            }

        }
        /// <summary>
        /// Writes one user element per user with name, key and online status as an integer, then
        /// for each device an X_TAG2 name followed by an X_TAG3 state, as repeated siblings
        /// directly under the user rather than grouped. For devices A (on) and B (off) the children
        /// after the status are A, True, B, False. Devices must not be null for any user, or the
        /// loop throws and GetXml returns null.
        /// </summary>
        private void AddUsers(ref XmlDocument doc, ref XmlNode commandNode)
        {
            XmlNode NL_users = doc.CreateElement(X_LIST);
            if (this.userCol != null && this.userCol.Count > 0)
            {
                foreach (UserStatus user in this.userCol)
                {
                    XmlNode NL_user = doc.CreateElement(X_USER);

                    XmlNode NL_tag_userName = doc.CreateElement(X_USERNAME);
                    NL_tag_userName.AppendChild(doc.CreateTextNode(user.UserName));
                    NL_user.AppendChild(NL_tag_userName);

                    XmlNode NL_tag_userPk = doc.CreateElement(X_USERPK);
                    NL_tag_userPk.AppendChild(doc.CreateTextNode(user.UserPk.ToString()));
                    NL_user.AppendChild(NL_tag_userPk);
                    XmlNode NL_tag1 = doc.CreateElement(X_TAG1);
                    NL_tag1.AppendChild(doc.CreateTextNode((int)(user.status) + ""));
                    NL_user.AppendChild(NL_tag1);
                    foreach (DeviceItem devicestatus in user.Devices)
                    {
                        XmlNode NL_tag2 = doc.CreateElement(X_TAG2);
                        NL_tag2.AppendChild(doc.CreateTextNode(devicestatus.DeviceName));
                        NL_user.AppendChild(NL_tag2);
                        XmlNode NL_tag3 = doc.CreateElement(X_TAG3);
                        // bool.ToString gives "True" or "False", which Convert.ToBoolean parses
                        // back in GetUsers.
                        NL_tag3.AppendChild(doc.CreateTextNode(devicestatus.DeviceState.ToString()));
                        NL_user.AppendChild(NL_tag3);
                    }
                    NL_users.AppendChild(NL_user);
                }
            }
            commandNode.AppendChild(NL_users);
        }
        /// <summary>
        /// Pairs device names and states by position: every X_TAG2 element becomes a device, every
        /// X_TAG3 element a state, and the i-th state goes to the i-th device. For names A, B and
        /// states True, False, device A ends true and B false.
        /// </summary>
        private void GetUsers(ref XElement listNode)
        {
            this.userCol = null;
            this.userCol = new List<UserStatus>();
            var users = from el in listNode.Elements(X_USER)
                           select el;
            foreach (var userel in users)
            {
                UserStatus u = new UserStatus();
                u.UserName = this.GetXmlValueString(userel, X_USERNAME);
                u.UserPk = this.GetXmlValueDecimal(userel, X_USERPK);
                u.status = (OnlineStatus)this.GetXmlValueInt(userel, X_TAG1);
                u.Devices = new List<DeviceItem>();
                var devs = from el in userel.Elements(X_TAG2)
                           select el;
                foreach (var devel in devs)
                {
                    // Each device starts with false as its state and keeps it if the counts below
                    // do not match.
                    u.Devices.Add(new DeviceItem(devel.Value, false));
                }
                var devstates = from el in userel.Elements(X_TAG3)
                        select el;
                var devstatelist = devstates.ToList();
                // When the number of states differs from the number of names, no state is applied
                // and every device keeps false rather than being paired wrongly.
                if(devstatelist.Count == u.Devices.Count)
                {
                    int i = 0;
                    foreach(var devstate in devstatelist)
                    {
                         u.Devices[i].DeviceState = Convert.ToBoolean(devstate.Value);
                         i++;                                          
                    }
                    
                }
                userCol.Add(u);
            }

        }
        /// <summary>
        /// Order is command id, status, group key, icon list, user list; InitfromXmlInternal
        /// depends on the icon list coming first. Any exception gives null.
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
                AddDeviceIcons(ref doc, ref commandNode);
                AddUsers(ref doc, ref commandNode);
                retval = XmlDocument2ByteArray(doc);
            }
            catch (System.Exception e)
            {
                retval = null;
            }
            return retval;
        }
        /// <summary>
        /// A mismatched command id or any exception resets the message through the three-argument
        /// Init with a Fail status, while CommandId keeps the value passed in.
        /// </summary>
        protected override void InitfromXmlInternal(System.Xml.Linq.XElement abstracts, ZalsaNex.DraneRenRemoteCmd cmd)
        {
            try
            {
                this.CommandId = cmd;
                if (this.CommandId == DraneRenRemoteCmd.GetUsers2RespCmd)
                {
                    int stVal = GetXmlValueInt(abstracts, X_STATUS);
                    this.StatusResultId = (DraneRenRemoteCmdResult)(stVal);
                    this.GroupPk = GetXmlValueDecimal(abstracts, X_PK);
                    // Exactly two list elements are required; with any other count both lists stay
                    // as they were (empty for a freshly constructed object), and the status and
                    // key read above still stand.
                    var sublist = from el in abstracts.Elements(X_LIST)
                                   select el;
                    var arry = sublist.ToArray();
                    if(arry != null && arry.Length ==2)
                    {
                        // The first list is read as device icons and the second as users, matching
                        // the order GetXml writes them.
                        this.GetDeviceIcons(ref arry[0]);
                        this.GetUsers(ref arry[1]);
                    }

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



}
