/*
 * Carries the user-attribute exchange. The request sends a user key and a list of device icon
 * entries. The response returns institution and user details, contact and address fields, a list
 * of device keys, the user's groups and a device icon list that includes icon bytes. Both messages
 * are built with Init and written by GetXml, which appends repeated data through private Add
 * helpers, and are rebuilt by InitfromXmlInternal through matching private Get helpers. The
 * response writes three sibling X_LIST elements that the reader tells apart only by position, so
 * the Add call order in GetXml and the index order in InitfromXmlInternal must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    #region request
    [Serializable]
    public class GetUserAttrReq : BaseMessage<GetUserAttrReq>
    {
        /// <summary>
        /// Icon entries to send. The list must not be null when GetXml runs, because AddDeviceIcons
        /// iterates it without a check and the resulting exception makes GetXml return null.
        /// </summary>
        public List<DeviceIcon_Struct> devIconCol;
        /// <summary>
        /// -1 marks a request whose user key has not been set; Init replaces it.
        /// </summary>
        public decimal userPk;
        public GetUserAttrReq() {
            this.CommandId = DraneRenRemoteCmd.GetUserAttrReqCmd;
            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
            this.devIconCol = new List<DeviceIcon_Struct>();
            this.userPk = -1;
        }
        public void Init(ApplicationEndpoint sourceEndpoint,
                        ApplicationEndpoint destinationEndpoint,
                        List<DeviceIcon_Struct> deviceicons, decimal userpk) {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this.StatusResultId = DraneRenRemoteCmdResult.NoStatus;
            this.devIconCol = deviceicons;
            this.userPk = userpk;
        }
        #region Byte Send Stream functions
        public override byte[] GetTransportByteStream() {
            return GetByteStream(this);
        }
        /// <summary>
        /// Writes one X_LIST element holding an X_DEVICE per entry: command in X_TAG1, Pk in
        /// X_TAG2, type in X_TAG3 and Version in X_TAG4. The response uses the same tag names for
        /// different fields, so this layout matches only the request's own GetDeviceIcons. An empty
        /// list still yields an empty X_LIST element.
        /// </summary>
        private void AddDeviceIcons(ref XmlDocument doc, ref XmlNode commandNode) {
            XmlNode listNode = doc.CreateElement(X_LIST);
            foreach (DeviceIcon_Struct di in this.devIconCol) {
                XmlNode deviceNode = doc.CreateElement(X_DEVICE);
                XmlNode command = doc.CreateElement(X_TAG1);
                // Enums travel as their integer values and GetDeviceIcons casts them back, so both
                // ends must share the same numbering of DeviceIcon_Com and DeviceIcon_Type.
                command.AppendChild(doc.CreateTextNode(((int)di.command).ToString()));
                deviceNode.AppendChild(command);
                XmlNode pkNode = doc.CreateElement(X_TAG2);
                pkNode.AppendChild(doc.CreateTextNode(di.Pk));
                deviceNode.AppendChild(pkNode);
                XmlNode typeNode = doc.CreateElement(X_TAG3);
                typeNode.AppendChild(doc.CreateTextNode(((int)di.type).ToString()));
                deviceNode.AppendChild(typeNode);
                XmlNode verNode = doc.CreateElement(X_TAG4);
                verNode.AppendChild(doc.CreateTextNode(di.Version.ToString()));
                deviceNode.AppendChild(verNode);
                listNode.AppendChild(deviceNode);
            }
            commandNode.AppendChild(listNode);
        }
        /// <summary>
        /// Replaces the list with a fresh one filled from the first X_LIST child. If that element
        /// is missing, Element returns null and the Elements call throws, which InitfromXmlInternal
        /// turns into a Fail result.
        /// </summary>
        private void GetDeviceIcons(ref XElement abstracts) {
            this.devIconCol = null;
            this.devIconCol = new List<DeviceIcon_Struct>();
            XElement deviceIconNode = abstracts.Element(X_LIST);
            IEnumerable<XElement> deviceList = from el in deviceIconNode.Elements(X_DEVICE)
                                               select el;
            foreach (XElement el in deviceList) {
                DeviceIcon_Struct di = new DeviceIcon_Struct();
                di.command = (DeviceIcon_Com)(GetXmlValueInt(el, X_TAG1));
                di.Pk = GetXmlValueString(el, X_TAG2);
                di.type = (DeviceIcon_Type)GetXmlValueInt(el, X_TAG3);
                di.Version = GetXmlValueInt(el, X_TAG4);
                this.devIconCol.Add(di);
            }
        }
        public override byte[] GetXml() {
            byte[] returnByteArray = null;
            XmlDocument doc = null;
            XmlNode commandNode = null;
            try {
                CreateInitialXml(ref doc, ref commandNode);
                AddXmlElementLevel2(ref doc, ref commandNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref doc, ref commandNode, X_STATUS, StatusResultId2Str());
                // The user key goes in under X_PK as a decimal, and the request reader reads it
                // back with GetXmlValueDecimal.
                AddXmlElementLevel2(ref doc, ref commandNode, X_PK, userPk);
                this.AddDeviceIcons(ref doc, ref commandNode);
                returnByteArray = XmlDocument2ByteArray(doc);
            }
            catch {
                returnByteArray = null;
            }

            return returnByteArray;
        }
        #endregion


        #region receive
        /// <summary>
        /// Only GetUserAttrReqCmd is parsed. The icon list is rebuilt from scratch, so entries held
        /// before the call are discarded.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd) {
            try {
                this.CommandId = cmd;
                if (this.CommandId == DraneRenRemoteCmd.GetUserAttrReqCmd) {
                    int sr = GetXmlValueInt(abstracts, X_STATUS);
                    this.StatusResultId = (DraneRenRemoteCmdResult)sr;
                    this.userPk = GetXmlValueDecimal(abstracts, X_PK);
                    // Runs after userPk is read, so when the icon list is malformed the key has
                    // already been replaced by the time the catch runs.
                    this.GetDeviceIcons(ref abstracts);

                }
                else {
                    this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch {
                this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
        #endregion
    }
    #endregion



    /// <summary>
    /// Group entry that can be tied to a user. The first constructor fills only the group key,
    /// group name and command; the second fills the user key, user name, group key and command but
    /// no group name.
    /// </summary>
    [Serializable]
    public class UserGroup_Object
    {
        public decimal userPk { get; set; }
        public string userName { get; set; }
        public decimal groupPk { get; set; }
        public string groupName { get; set; }
        public UserGroup_Command command { get; set; }
        public UserGroup_Object() { }
        public UserGroup_Object(decimal grouppk, string groupname, UserGroup_Command c) {
            groupPk = grouppk; groupName = groupname; command = c; 
        }
        public UserGroup_Object(decimal userpk, string username, decimal grouppk, UserGroup_Command c) {
            userPk = userpk; userName = username; groupPk = grouppk; command = c; 
        }


    }
    #region response
    [Serializable]
    public class GetUserAttrResp : BaseMessage<GetUserAttrResp>
    {
        /// <summary>
        /// Icon list for the response; unlike the request's entries, these also carry a device name
        /// and the icon bytes.
        /// </summary>
        public List<DeviceIcon_Struct> deviceIconCol;
        public decimal InstPk;
        public string InstName;

        public decimal UserPk;
        public string Username;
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
        /// Device keys, written as X_PK children of the first X_LIST element.
        /// </summary>
        public List<decimal> Devices;
        /// <summary>
        /// Groups travel with only their key and name; user fields and the command are not written,
        /// and the reader sets the command to None.
        /// </summary>
        public List<UserGroup_Object> UserGroups;
        /// <summary>
        /// Lists start empty rather than null, so a parsed response whose X_LIST count is not three
        /// still holds usable lists.
        /// </summary>
        public GetUserAttrResp() {
            this.CommandId = DraneRenRemoteCmd.GetUserAttrRespCmd;
            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
            deviceIconCol = new List<DeviceIcon_Struct>();
            // -1 here and for UserPk below marks keys that Init or the reader has not filled;
            // pacsUserProfilePk starts at 0 instead.
            InstPk = -1;
            InstName = "";

            UserPk = -1;
            Username = "";
            Password = "";
            pacsUserProfilePk = 0;
            FullName = "";
            Email = "";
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
        /// Stores every argument as given, lists included, so the message holds the caller's list
        /// objects; changing those lists before GetXml changes what is sent.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint,
                        ApplicationEndpoint destinationEndpoint,
                        DraneRenRemoteCmdResult statusResultId,
                        List<DeviceIcon_Struct> deviceicons,
                        decimal instpk, string instname,
                        decimal userpk, string username, string password,
                        decimal pupPk, string fullname, string email,
                        string phone, string street1, string street2,
                        string country, string city, string stateprov, string zip,
                        List<decimal> devices, List<UserGroup_Object> usergroups) {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this.StatusResultId = statusResultId;
            this.deviceIconCol = deviceicons;
            this.InstPk = instpk;
            this.InstName = instname;
            this.UserPk = userpk;
            this.Username = username;
            this.Password = password;
            this.pacsUserProfilePk = pupPk;
            this.FullName = fullname;
            this.Email = email;
            this.Phone = phone;
            this.Street1 = street1;
            this.Street2 = street2;
            this.Country = country;
            this.City = city;
            this.Stateprov = stateprov;
            this.Zip = zip;
            this.Devices = devices;
            this.UserGroups = usergroups;
        }
        #region Byte Send Stream functions
        public override byte[] GetTransportByteStream() {
            return GetByteStream(this);
        }
        /// <summary>
        /// Appends the X_LIST element before filling it, so a null or empty Devices still produces
        /// an empty list element and the response keeps its three X_LIST siblings.
        /// </summary>
        private void AddDevices(ref XmlDocument doc, ref XmlNode commandNode) {
            XmlNode deviceNode = doc.CreateElement(X_LIST);
            commandNode.AppendChild(deviceNode);
            if (Devices != null && Devices.Count > 0) {
                foreach (decimal d in this.Devices) {
                    XmlNode pkNode = doc.CreateElement(X_PK);
                    // decimal.ToString uses the current culture, and GetDevices parses with
                    // Convert.ToDecimal, also under the current culture, so both ends need the
                    // same decimal separator.
                    pkNode.AppendChild(doc.CreateTextNode(d.ToString()));
                    deviceNode.AppendChild(pkNode);
                }
            }
        }
        /// <summary>
        /// Rebuilds Devices from the X_PK children of the given list element. A value
        /// Convert.ToDecimal cannot parse throws, and InitfromXmlInternal then falls back to Fail.
        /// </summary>
        private void GetDevices(ref XElement listNode) {
            this.Devices = null;
            this.Devices = new List<decimal>();
            IEnumerable<XElement> deviceList = from el in listNode.Elements(X_PK)
                                               select el;
            foreach (XElement el in deviceList) {
                decimal d = System.Convert.ToDecimal(el.Value);
                this.Devices.Add(d);
            }
        }

        /// <summary>
        /// Like AddDevices, this appends the list element first so the second slot exists even with
        /// no groups; each X_GROUP holds an X_PK and an X_GROUPNAME.
        /// </summary>
        private void AddUserGroups(ref XmlDocument doc, ref XmlNode commandNode) {
            XmlNode userGroupNode = doc.CreateElement(X_LIST);
            commandNode.AppendChild(userGroupNode);
            if (this.UserGroups != null && this.UserGroups.Count > 0) {
                
                foreach (UserGroup_Object d in this.UserGroups) {
                    XmlNode groupNode = doc.CreateElement(X_GROUP);
                    XmlNode pkNode = doc.CreateElement(X_PK);
                    pkNode.AppendChild(doc.CreateTextNode(d.groupPk.ToString()));
                    groupNode.AppendChild(pkNode);
                    XmlNode nameNode = doc.CreateElement(X_GROUPNAME);
                    nameNode.AppendChild(doc.CreateTextNode(d.groupName));
                    groupNode.AppendChild(nameNode);
                    userGroupNode.AppendChild(groupNode);
                }
            }                
        }
        /// <summary>
        /// Only the group key and name come back; userPk and userName keep their defaults, and the
        /// command is set to None whatever the sender held.
        /// </summary>
        private void GetUserGroups(ref XElement listNode) {
            this.UserGroups = null;
            this.UserGroups = new List<UserGroup_Object>();
            IEnumerable<XElement> usergroupList = from el in listNode.Elements(X_GROUP)
                                                  select el;
            foreach (XElement el in usergroupList) {
                UserGroup_Object ug = new UserGroup_Object();
                ug.groupPk = GetXmlValueDecimal(el, X_PK);
                ug.groupName = this.GetXmlValueString(el, X_GROUPNAME);
                ug.command = UserGroup_Command.None; 
                this.UserGroups.Add(ug);
            }
        }

        /// <summary>
        /// Writes the third X_LIST, with a tag layout that differs from the request: X_TAG1 is Pk,
        /// X_TAG2 type, X_TAG3 Version and X_TAG4 the command, plus X_DEVICENAME and X_BYTES. The
        /// element is attached after the loop, and it is attached even when the list is null or
        /// empty.
        /// </summary>
        private void AddDeviceIcons(ref XmlDocument doc, ref XmlNode commandNode) {
            XmlNode listNode = doc.CreateElement(X_LIST);
            
            if (this.deviceIconCol != null && this.deviceIconCol.Count > 0) {   
                foreach (DeviceIcon_Struct di in this.deviceIconCol) {
                    XmlNode deviceNode = doc.CreateElement(X_DEVICE);
                    XmlNode nameNode = doc.CreateElement(X_DEVICENAME);
                    nameNode.AppendChild(doc.CreateTextNode(di.DeviceName));
                    deviceNode.AppendChild(nameNode);

                    XmlNode pkNode = doc.CreateElement(X_TAG1);
                    pkNode.AppendChild(doc.CreateTextNode(di.Pk));
                    deviceNode.AppendChild(pkNode);
                    XmlNode typeNode = doc.CreateElement(X_TAG2);
                    typeNode.AppendChild(doc.CreateTextNode(((int)di.type).ToString()));
                    deviceNode.AppendChild(typeNode);
                    XmlNode verNode = doc.CreateElement(X_TAG3);
                    verNode.AppendChild(doc.CreateTextNode(di.Version.ToString()));
                    deviceNode.AppendChild(verNode);
                    XmlNode bytesNode = doc.CreateElement(X_BYTES);
                    // If the Base64 conversion throws, for example when Icon is null, the catch
                    // leaves X_BYTES empty instead of failing the whole message.
                    try {
                        string s = System.Convert.ToBase64String(di.Icon, 0, di.Icon.Length);
                        bytesNode.AppendChild(doc.CreateTextNode(s));

                    }
                    catch {
                    }
                    deviceNode.AppendChild(bytesNode);
                    XmlNode commandcodeNode = doc.CreateElement(X_TAG4);
                    commandcodeNode.AppendChild(doc.CreateTextNode(((int)di.command).ToString()));
                    deviceNode.AppendChild(commandcodeNode);
                    listNode.AppendChild(deviceNode);
                }
            }
            commandNode.AppendChild(listNode);
        }
        /// <summary>
        /// Reads entries in the response's tag layout. An X_BYTES value that
        /// Convert.FromBase64String rejects gives a null Icon, while the rest of the entry is kept.
        /// </summary>
        private void GetDeviceIcons(ref XElement listNode) {
            this.deviceIconCol = null;
            this.deviceIconCol = new List<DeviceIcon_Struct>();
            IEnumerable<XElement> deviceList = from el in listNode.Elements(X_DEVICE)
                                               select el;
            foreach (XElement el in deviceList) {
                DeviceIcon_Struct di = new DeviceIcon_Struct();
                di.DeviceName = GetXmlValueString(el, X_DEVICENAME);
                di.Pk = GetXmlValueString(el, X_TAG1);
                di.type = (DeviceIcon_Type)GetXmlValueInt(el, X_TAG2);
                di.Version = GetXmlValueInt(el, X_TAG3);
                string s = GetXmlValueString(el, X_BYTES);
                try {
                    di.Icon = System.Convert.FromBase64String(s);
                }
                catch { di.Icon = null; }
                di.command = (DeviceIcon_Com)GetXmlValueInt(el, X_TAG4);
                this.deviceIconCol.Add(di);
            }

        }
        /// <summary>
        /// Writes the scalar fields first, then calls the three list helpers in the fixed order
        /// Devices, UserGroups, DeviceIcons. InitfromXmlInternal relies on that order when it reads
        /// the X_LIST elements by index. Returns null if anything throws.
        /// </summary>
        public override byte[] GetXml() {
            byte[] returnByteArray = null;
            XmlDocument doc = null;
            XmlNode commandNode = null;
            try {
                CreateInitialXml(ref doc, ref commandNode);
                AddXmlElementLevel2(ref doc, ref commandNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref doc, ref commandNode, X_STATUS, StatusResultId2Str());
                AddXmlElementLevel2(ref doc, ref commandNode, X_INSTPK, InstPk);
                AddXmlElementLevel2(ref doc, ref commandNode, X_INSTNAME, InstName);                
                AddXmlElementLevel2(ref doc, ref commandNode, X_PK, UserPk);
                AddXmlElementLevel2(ref doc, ref commandNode, X_USERNAME, Username);
                AddXmlElementLevel2(ref doc, ref commandNode, X_PASSWORD, Password);
                AddXmlElementLevel2(ref doc, ref commandNode, X_PACSUSERPROFILEPK, pacsUserProfilePk);
                AddXmlElementLevel2(ref doc, ref commandNode, X_FULLNAME, FullName);
                AddXmlElementLevel2(ref doc, ref commandNode, X_EMAIL, Email);
                AddXmlElementLevel2(ref doc, ref commandNode, X_PHONE, Phone);
                AddXmlElementLevel2(ref doc, ref commandNode, X_STREET1, Street1);
                AddXmlElementLevel2(ref doc, ref commandNode, X_STREET2, Street2);
                AddXmlElementLevel2(ref doc, ref commandNode, X_COUNTRY, Country);
                AddXmlElementLevel2(ref doc, ref commandNode, X_CITY, City);
                AddXmlElementLevel2(ref doc, ref commandNode, X_STATEPROV, Stateprov);
                AddXmlElementLevel2(ref doc, ref commandNode, X_ZIP, Zip);
                this.AddDevices(ref doc, ref commandNode);
                this.AddUserGroups(ref doc, ref commandNode);
                this.AddDeviceIcons(ref doc, ref commandNode);
                returnByteArray = XmlDocument2ByteArray(doc);
            }
            catch {
                returnByteArray = null;
            }

            return returnByteArray;
        }
        #endregion

        #region receive
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd) {
            try {
                this.CommandId = cmd;
                if (this.CommandId == DraneRenRemoteCmd.GetUserAttrRespCmd) {
                    // As in the other readers, the cast accepts any integer, whether or not it
                    // names a result member.
                    int sr = GetXmlValueInt(abstracts, X_STATUS);
                    this.StatusResultId = (DraneRenRemoteCmdResult)sr;
                    this.InstPk = GetXmlValueDecimal(abstracts, X_INSTPK);
                    this.InstName = GetXmlValueString(abstracts, X_INSTNAME);
                    this.UserPk = GetXmlValueDecimal(abstracts, X_PK);
                    this.Username = GetXmlValueString(abstracts, X_USERNAME);
                    this.Password = GetXmlValueString(abstracts, X_PASSWORD);
                    this.pacsUserProfilePk = GetXmlValueDecimal(abstracts, X_PACSUSERPROFILEPK);
                    this.FullName = GetXmlValueString(abstracts, X_FULLNAME);
                    this.Email = GetXmlValueString(abstracts, X_EMAIL);
                    this.Phone = GetXmlValueString(abstracts, X_PHONE);
                    this.Street1 = GetXmlValueString(abstracts, X_STREET1);
                    this.Street2 = GetXmlValueString(abstracts, X_STREET2);
                    this.Country = GetXmlValueString(abstracts, X_COUNTRY);
                    this.City = GetXmlValueString(abstracts, X_CITY);
                    this.Stateprov = GetXmlValueString(abstracts, X_STATEPROV);
                    this.Zip = GetXmlValueString(abstracts, X_ZIP);
                    // Collects all X_LIST children in document order: index 0 is devices, 1 is
                    // groups and 2 is icons. A message with only two X_LIST elements, for example,
                    // skips all three readers and leaves the lists as they were before the call.
                    IEnumerable<XElement> el = from even in abstracts.Elements(X_LIST)
                                               select even;
                    XElement[] xx = el.ToArray();
                    if (xx != null && xx.Length == 3) {
                        this.GetDevices(ref xx[0]);
                        this.GetUserGroups(ref xx[1]);
                        this.GetDeviceIcons(ref xx[2]); 
                    }
                }
                else {
                    this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch {
                this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
        #endregion
    }
    #endregion
}
