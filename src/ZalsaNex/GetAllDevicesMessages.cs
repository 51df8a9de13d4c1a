/*
 * Device icon descriptions travel in a request, and devices plus icons travel in a response, each
 * converted to XML bytes and back. The request writes one list of icon entries holding the
 * command, key, type and version. The response writes a device list first and an icon list second;
 * its icon entries also carry a device name and the image as Base64. Reading the response depends
 * on that order: it treats the first list element as devices and the second as icons, and only
 * when exactly two are present. Device_Struct is the plain record that the response's device list
 * is built from and rebuilt into.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    /// <summary>
    /// Request that sends a list of icon descriptions; its tag-to-field mapping differs from the
    /// response's icon entries, so the two parsers cannot be swapped.
    /// </summary>
    [Serializable()]
    public class GetAllDevicesReq : BaseMessage<GetAllDevicesReq>
    {
        /// <summary>
        /// Created empty by the constructor and replaced by reference in Init, so later changes to
        /// the caller's list appear in this message.
        /// </summary>
        public List<DeviceIcon_Struct> devIconCol;

        public GetAllDevicesReq() 
            : base()
        {
            this.CommandId = DraneRenRemoteCmd.GetAllDevicesReqCmd;
            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;

            this.devIconCol = new List<DeviceIcon_Struct>();
        }

        /// <summary>
        /// Stores the caller's list object itself, not a copy, and resets the status to NoStatus.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, List<DeviceIcon_Struct> deviceicons)
        {
            this.StatusResultId = DraneRenRemoteCmdResult.NoStatus;
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this.devIconCol = deviceicons;
        }

        public override byte[] GetTransportByteStream()
        {
            return base.GetByteStream(this);
        }

        /// <summary>
        /// Adds one list element under the command node, with one device element per icon: TAG1
        /// holds the command as an integer, TAG2 the key text, TAG3 the type as an integer and TAG4
        /// the version. An empty list still produces an empty list element, while a null list makes
        /// the foreach throw, and GetXml turns that into a null result.
        /// </summary>
        private void AddDeviceIcons(ref XmlDocument doc, ref XmlNode commandNode)
        {
            XmlNode listNode = doc.CreateElement(X_LIST);


            foreach (DeviceIcon_Struct s in this.devIconCol)
            {
                XmlNode DeviceNode = doc.CreateElement(X_DEVICE);
                XmlNode tag1Node = doc.CreateElement(X_TAG1);
                // Enums are cast to int so the receiver can cast the parsed integer straight back.
                tag1Node.AppendChild(doc.CreateTextNode(((int)s.command).ToString()));
                DeviceNode.AppendChild(tag1Node);
                XmlNode tag2Node = doc.CreateElement(X_TAG2);
                tag2Node.AppendChild(doc.CreateTextNode(s.Pk));
                DeviceNode.AppendChild(tag2Node);
                XmlNode tag3Node = doc.CreateElement(X_TAG3);
                tag3Node.AppendChild(doc.CreateTextNode(((int)s.type).ToString()));
                DeviceNode.AppendChild(tag3Node);
                XmlNode tag4Node = doc.CreateElement(X_TAG4);
                tag4Node.AppendChild(doc.CreateTextNode(s.Version.ToString()));    //version
                DeviceNode.AppendChild(tag4Node);

                listNode.AppendChild(DeviceNode);
            }
            commandNode.AppendChild(listNode);
        }
        /// <summary>
        /// Rebuilds devIconCol from the single list element, reading the four tags with the same
        /// meanings they were written with.
        /// </summary>
        private void GetDeviceIcons(ref XElement abstracts)
        {
            
            this.devIconCol = null;
            this.devIconCol = new List<DeviceIcon_Struct>();
            
            // If there is no list element this is null and the query below throws;
            // InitfromXmlInternal catches that and marks the message as failed.
            XElement iconlist = abstracts.Element(X_LIST);

            var devices = from el in iconlist.Elements(X_DEVICE)
                          select el;


            foreach (XElement el in devices)
            {
                DeviceIcon_Struct icon = new DeviceIcon_Struct();
                // For example, an entry whose TAG1 value is 2 becomes the DeviceIcon_Com value 2,
                // with no check that such a member exists.
                icon.command = (DeviceIcon_Com)GetXmlValueInt(el, X_TAG1);
                icon.Pk = GetXmlValueString(el, X_TAG2);
                icon.type = (DeviceIcon_Type)GetXmlValueInt(el, X_TAG3);
                icon.Version = GetXmlValueInt(el, X_TAG4);

                this.devIconCol.Add(icon);
            }
            
        }

        public override byte[] GetXml()
        {
            byte[] retValue = null;
            XmlDocument doc = null;
            XmlNode commandNode = null;

            try
            {
                base.CreateInitialXml(ref doc, ref commandNode);

                base.AddXmlElementLevel2(ref doc, ref commandNode, X_COMMAND_ID, CommandId2Str());
                base.AddXmlElementLevel2(ref doc, ref commandNode, X_STATUS, StatusResultId2Str());

                // The icon list comes after the command id and status and is the only list this
                // request writes.
                this.AddDeviceIcons(ref doc, ref commandNode);
           
                retValue = XmlDocument2ByteArray(doc);
            }
            catch (Exception)
            {
                retValue = null;
            }
            return retValue;
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                this.CommandId = cmd;
                if (cmd == DraneRenRemoteCmd.GetAllDevicesReqCmd)
                {
                    int valueInt = base.GetXmlValueInt(abstracts, X_STATUS);
                    base.StatusResultId = (DraneRenRemoteCmdResult)valueInt;

                    // An exception while reading the icons reaches the catch below, which resets
                    // the message with a Fail status in place of the status just read.
                    this.GetDeviceIcons(ref abstracts);
                }
                else
                {
                    base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch (Exception)
            {
                base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }

    }

    /// <summary>
    /// Device record used in the response; AddDevices writes only pk, name and Version, and the
    /// images travel in the separate icon entries.
    /// </summary>
    [Serializable]
    public struct Device_Struct
    {
        public decimal pk { get; set; }
        public string name { get; set; }
        public byte[] icon_normal { get; set; }
        public byte[] icon_gray { get; set; }
        public int Version { get; set; }
    }

    /// <summary>
    /// Response holding both a device list and an icon list, serialised as two sibling list
    /// elements in that order.
    /// </summary>
    [Serializable()]
    public class GetAllDevicesResp : BaseMessage<GetAllDevicesResp>
    {
        /// <summary>
        /// Icon entries of the response, written as the second list element.
        /// </summary>
        public List<DeviceIcon_Struct> deviceIconCol;
        /// <summary>
        /// Device entries, written as the first list element.
        /// </summary>
        public List<Device_Struct> deviceCol;

        public GetAllDevicesResp() 
            : base()
        {
            this.CommandId = DraneRenRemoteCmd.GetAllDevicesRespCmd;
            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;

            this.deviceIconCol = new List<DeviceIcon_Struct>();
            this.deviceCol = new List<Device_Struct>();
        }

        /// <summary>
        /// Stores both of the caller's lists by reference, along with the caller's status; if
        /// either list is null, its list element is written empty.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, DraneRenRemoteCmdResult status,
            List<DeviceIcon_Struct> deviceicons, List<Device_Struct> devices)
        {
            this.StatusResultId = status;
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this.deviceIconCol = deviceicons;
            this.deviceCol = devices;
        }

        public override byte[] GetTransportByteStream()
        {
            return base.GetByteStream(this);
        }

        /// <summary>
        /// Writes the second list element and appends it even when deviceIconCol is null or empty,
        /// so the reader always finds two lists.
        /// </summary>
        private void AddDeviceIcons(ref XmlDocument doc, ref XmlNode commandNode)
        {
            XmlNode listNode = doc.CreateElement(X_LIST);

            //icons
            if (this.deviceIconCol != null && this.deviceIconCol.Count > 0)
            {
                foreach (DeviceIcon_Struct s in this.deviceIconCol)
                {
                    XmlNode DeviceNode = doc.CreateElement(X_DEVICE);

                    XmlNode DeviceNameNode = doc.CreateElement(X_DEVICENAME);
                    DeviceNameNode.AppendChild(doc.CreateTextNode(s.DeviceName));
                    DeviceNode.AppendChild(DeviceNameNode);

                    XmlNode tag1Node = doc.CreateElement(X_TAG1);
                    // In this message TAG1 holds the key, TAG2 the type and TAG3 the version,
                    // which is a different layout from the request's entries.
                    tag1Node.AppendChild(doc.CreateTextNode(s.Pk));     //pk
                    DeviceNode.AppendChild(tag1Node);
                    XmlNode tag2Node = doc.CreateElement(X_TAG2);
                    tag2Node.AppendChild(doc.CreateTextNode(((int)s.type).ToString()));
                    DeviceNode.AppendChild(tag2Node);
                    XmlNode tag3Node = doc.CreateElement(X_TAG3);
                    tag3Node.AppendChild(doc.CreateTextNode(s.Version.ToString()));    //version
                    DeviceNode.AppendChild(tag3Node);


                    XmlNode bytesNode = doc.CreateElement(X_BYTES);
                    // A null Icon makes Convert.ToBase64String throw; the exception is swallowed
                    // and the bytes element is left with no text, so one missing image does not
                    // fail the whole message.
                    try
                    {
                        String data = Convert.ToBase64String(s.Icon);
                        bytesNode.AppendChild(doc.CreateTextNode(data));
                    }
                    catch (Exception)
                    {
                    }

                    DeviceNode.AppendChild(bytesNode);

                    XmlNode tag4Node = doc.CreateElement(X_TAG4);
                    // The command is written last, under TAG4, after the image bytes.
                    tag4Node.AppendChild(doc.CreateTextNode(((int)s.command).ToString()));
                    DeviceNode.AppendChild(tag4Node);

                    listNode.AppendChild(DeviceNode);
                }
            }
            commandNode.AppendChild(listNode);
        }
        /// <summary>
        /// Rebuilds deviceIconCol from the given list element, replacing whatever list was held
        /// before.
        /// </summary>
        private void GetDeviceIcons(ref XElement listNode)
        {

            this.deviceIconCol = null;
            this.deviceIconCol = new List<DeviceIcon_Struct>();


            var devices = from el in listNode.Elements(X_DEVICE)
                          select el;


            foreach (XElement el in devices)
            {
                DeviceIcon_Struct icon = new DeviceIcon_Struct();
                icon.DeviceName = GetXmlValueString(el, X_DEVICENAME);
                icon.Pk = GetXmlValueString(el, X_TAG1);
                icon.type = (DeviceIcon_Type)GetXmlValueInt(el, X_TAG2);
                icon.Version = GetXmlValueInt(el, X_TAG3);

                string data = GetXmlValueString(el, X_BYTES);
                try
                {
                    // Text that is not valid Base64, or null text, makes this throw; the image
                    // then becomes null and the entry's other fields are kept.
                    icon.Icon = Convert.FromBase64String(data);
                }
                catch (Exception)
                {
                    icon.Icon = null;
                }
                icon.command = (DeviceIcon_Com)GetXmlValueInt(el, X_TAG4);

                this.deviceIconCol.Add(icon);
            }
        }

        /// <summary>
        /// Writes the first list element and attaches it to the command node before filling it, so
        /// it comes ahead of the icon list that GetXml adds next.
        /// </summary>
        private void AddDevices(ref XmlDocument doc, ref XmlNode commandNode)
        {

            XmlNode devicelistNode = doc.CreateElement(X_LIST);
            commandNode.AppendChild(devicelistNode);

            if (this.deviceCol != null && this.deviceCol.Count > 0)
            {
                for (int i = 0; i < this.deviceCol.Count; i++)
                {
                    XmlNode deviceNode = doc.CreateElement(X_DEVICE);
                    XmlNode deviceguidNode = doc.CreateElement(X_USERGUID);
                    // The decimal key is written with ToString under X_USERGUID and parsed back
                    // through String2Decimal in GetDevices.
                    deviceguidNode.AppendChild(doc.CreateTextNode(this.deviceCol[i].pk.ToString()));
                    deviceNode.AppendChild(deviceguidNode);
                    XmlNode devicenameNode = doc.CreateElement(X_DEVICENAME);
                    devicenameNode.AppendChild(doc.CreateTextNode(this.deviceCol[i].name));
                    deviceNode.AppendChild(devicenameNode);
                    XmlNode versionNode = doc.CreateElement(X_TAG1);
                    versionNode.AppendChild(doc.CreateTextNode(this.deviceCol[i].Version.ToString()));
                    deviceNode.AppendChild(versionNode);

                    devicelistNode.AppendChild(deviceNode);
                }
            }
        }

        /// <summary>
        /// Rebuilds deviceCol from the first list element, reading the key, name and version; the
        /// image arrays of each record are left unset.
        /// </summary>
        private void GetDevices(ref XElement listNode)
        {

            this.deviceCol = null;
            this.deviceCol = new List<Device_Struct>();


            var devices = from el in listNode.Elements(X_DEVICE)
                          select el;


            foreach (XElement el in devices)
            {
                Device_Struct device = new Device_Struct();

                String usrGUID = this.GetXmlValueString(el, X_USERGUID);
                device.pk = this.String2Decimal(usrGUID);

                String name = this.GetXmlValueString(el, X_DEVICENAME);
                device.name = name;

                int version = this.GetXmlValueInt(el, X_TAG1);
                device.Version = version;

                this.deviceCol.Add(device);
            }

        }



        public override byte[] GetXml()
        {
            byte[] retValue = null;
            XmlDocument doc = null;
            XmlNode commandNode = null;

            try
            {
                base.CreateInitialXml(ref doc, ref commandNode);

                base.AddXmlElementLevel2(ref doc, ref commandNode, X_COMMAND_ID, CommandId2Str());
                base.AddXmlElementLevel2(ref doc, ref commandNode, X_STATUS, StatusResultId2Str());

                // Devices must be added before icons, because InitfromXmlInternal takes the first
                // list as devices and the second as icons.
                this.AddDevices(ref doc, ref commandNode);

                this.AddDeviceIcons(ref doc, ref commandNode);

                retValue = XmlDocument2ByteArray(doc);
            }
            catch (Exception)
            {
                retValue = null;
            }
            return retValue;
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                this.CommandId = cmd;
                if (cmd == DraneRenRemoteCmd.GetAllDevicesRespCmd)
                {
                    int valueInt = base.GetXmlValueInt(abstracts, X_STATUS);
                    base.StatusResultId = (DraneRenRemoteCmdResult)valueInt;

                    var nodes = from el in abstracts.Elements(X_LIST)
                                select el;

                    XElement[] nodelist = nodes.ToArray();
                    // With any other number of list elements, both collections keep their earlier
                    // contents (the constructor's empty lists on a new object) and the status read
                    // above stands.
                    if (nodelist.Length == 2)
                    {
                        // The array elements are passed by ref because the helpers take ref
                        // parameters; the helpers do not reassign them.
                        this.GetDevices(ref nodelist[0]);
                        this.GetDeviceIcons(ref nodelist[1]);
                    }

                }
                else
                {
                    base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch (Exception)
            {
                base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
