/*
 * Builds and parses a response carrying three collections: institution names with their group
 * names, device icon entries, and plain device names. GetXml writes the header, then three sibling
 * list elements in the order groups, icons, devices. InitfromXmlInternal collects all list
 * children and, only when exactly three exist, hands them by position to GetListGroup,
 * GetDeviceIcons and GetDevices. Institutions and Groups are parallel lists: the group list at
 * index i belongs to the institution at index i. Icon bytes travel as Base64 text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    [Serializable()]
    public class GetGroupConAndDevicesResp : BaseMessage< GetGroupConAndDevicesResp >
    {
        /// <summary>
        /// Parallel to Groups: Institutions[i] names the institution whose group names are in
        /// Groups[i].
        /// </summary>
        public List<string> Institutions;
        public List<List<string>> Groups;
        public List<DeviceIcon_Struct> deviceIconCol;
        /// <summary>
        /// Device names travel as bare text elements, separate from the icon entries.
        /// </summary>
        public List<string> Devices;

        #region Construction/Destructor/Init

        public GetGroupConAndDevicesResp ()
        {
            CommandId = DraneRenRemoteCmd.GetGroupConAndDevicesRespCmd;

            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;

            Institutions = new List<string>();
            Groups = new List<List<string>>();
            deviceIconCol = new List<DeviceIcon_Struct>();
            Devices = new List<string>();
        }

        public void Init (ApplicationEndpoint sourceEndpoint,
                    ApplicationEndpoint destinationEndpoint,
                    DraneRenRemoteCmdResult statusResultId,
                    List<string> instCol,
                    List<List<string>> groupCol,
                    List<DeviceIcon_Struct> deviceicons,
                    List<string> devices)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;

            // The status is supplied by the caller here, unlike the request types.
            StatusResultId = statusResultId;

            // All four collections keep the caller's references rather than copies.
            Institutions = instCol;
            Groups = groupCol;
            deviceIconCol = deviceicons;
            Devices = devices;
        }

        #endregion    // end Construction/Destructor/Init

        #region RemoteMessage methods

        public override Byte[] GetTransportByteStream ()
        {
            return (GetByteStream (this));
        }

        /// <summary>
        /// Always appends the list node first, so the reader sees three list elements even when
        /// there is nothing to write. Each institution becomes a TAG1 element holding an
        /// institution name followed by its group names. For example, institution A with groups G1
        /// and G2 yields one TAG1 element with one institution name element and two group name
        /// elements.
        /// </summary>
        void AddListGroup (ref XmlDocument doc, ref XmlNode commandNode)
        {
            var listnode = doc.CreateElement (X_LIST);
            commandNode.AppendChild (listnode);

            // Groups must hold at least as many entries as Institutions, because Groups[index] is
            // read for each institution.
            if (Institutions != null && Institutions.Count > 0 && Groups != null)
            {
                var index = 0;
                foreach (string inst in Institutions)
                {
                    var el = doc.CreateElement (X_TAG1);
                    listnode.AppendChild (el);

                    var tag1 = doc.CreateElement (X_INSTNAME);
                    tag1.AppendChild (doc.CreateTextNode (inst));
                    el.AppendChild (tag1);

                    foreach (string gp in Groups[ index ])
                    {
                        var tag2 = doc.CreateElement (X_GROUPNAME);
                        tag2.AppendChild (doc.CreateTextNode (gp));
                        el.AppendChild (tag2);
                    }

                    // index tracks the institution's position so that the matching group list is
                    // picked.
                    index++;
                }
            }
        }

        /// <summary>
        /// Each TAG1 child adds one institution and one group list, which keeps the two lists
        /// aligned.
        /// </summary>
        void GetListGroup (ref XElement listNode)
        {
            Institutions = null;
            Institutions = new List<string> ();
            Groups = null;
            Groups = new List<List<string>> ();

            var elements = from el in listNode.Elements (X_TAG1) select el;

            var index = 0;
            foreach (XElement el in elements)
            {
                // A failure while reading one institution is swallowed, so the remaining entries
                // still parse.
                try 
                {
                    var instname = GetXmlValueString (el, X_INSTNAME);
                    Institutions.Add (instname);

                    var groups = from grp in el.Elements (X_GROUPNAME) select grp;
                    Groups.Add (new List<string> ());
                    foreach (XElement group in groups)
                    {
                        // Group names are taken straight from the element text.
                        var gpname = group.Value;
                        Groups[ index ].Add (gpname);
                    }
                }
                catch
                { }

                index++;
            }
        }

        /// <summary>
        /// Like the other writers, it always appends its list node. The tag meanings differ from
        /// the request type: here TAG1 holds Pk, TAG2 the type, TAG3 the version and TAG4 the
        /// command, while the device name and the icon bytes get their own elements.
        /// </summary>
        void AddDeviceIcons (ref XmlDocument doc, ref XmlNode commandNode)
        {
            var listnode = doc.CreateElement (X_LIST);
            commandNode.AppendChild (listnode);

            if (deviceIconCol != null && deviceIconCol.Count > 0)
            {
                foreach (var icon in deviceIconCol)
                {
                    var el = doc.CreateElement (X_DEVICE);

                    var tag1 = doc.CreateElement (X_DEVICENAME);
                    tag1.AppendChild (doc.CreateTextNode (icon.DeviceName));
                    el.AppendChild (tag1);

                    var tag2 = doc.CreateElement (X_TAG1);
                    tag2.AppendChild (doc.CreateTextNode (icon.Pk));
                    el.AppendChild (tag2);

                    var tag3 = doc.CreateElement (X_TAG2);
                    tag3.AppendChild (doc.CreateTextNode ("" + (int) icon.type));
                    el.AppendChild (tag3);

                    var tag4 = doc.CreateElement (X_TAG3);
                    tag4.AppendChild (doc.CreateTextNode ("" + icon.Version));
                    el.AppendChild (tag4);

                    // The bytes element is appended even when encoding fails. For example, a null
                    // Icon makes Convert.ToBase64String throw, and the element stays without text.
                    var tag5 = doc.CreateElement (X_BYTES);
                    try
                    {
                        var str = Convert.ToBase64String (icon.Icon);
                        tag5.AppendChild (doc.CreateTextNode (str));
                    }
                    catch
                    { }
                    el.AppendChild (tag5);

                    var tag6 = doc.CreateElement (X_TAG4);
                    tag6.AppendChild (doc.CreateTextNode ("" + (int) icon.command));
                    el.AppendChild (tag6);

                    listnode.AppendChild (el);
                }
            }
        }

        /// <summary>
        /// Mirrors AddDeviceIcons tag by tag, rebuilding the collection from scratch.
        /// </summary>
        void GetDeviceIcons (ref XElement listNode)
        {
            deviceIconCol = null;
            deviceIconCol = new List<DeviceIcon_Struct> ();

            var elements = from el in listNode.Elements (X_DEVICE) select el;

            DeviceIcon_Struct icon;
            String bytes;
            foreach (XElement el in elements)
            {
                icon = new DeviceIcon_Struct ();
                icon.DeviceName = GetXmlValueString (el, X_DEVICENAME);
                icon.Pk = GetXmlValueString (el, X_TAG1);
                icon.type = (DeviceIcon_Type) GetXmlValueInt (el, X_TAG2);
                icon.Version = GetXmlValueInt (el, X_TAG3);
                // Text that is not valid Base64 leaves Icon null instead of failing the whole
                // message.
                bytes = GetXmlValueString (el, X_BYTES);
                try
                {
                    icon.Icon = Convert.FromBase64String (bytes);
                }
                catch
                {
                    icon.Icon = null;
                }
                icon.command = (DeviceIcon_Com) GetXmlValueInt (el, X_TAG4);
            
                deviceIconCol.Add (icon);
            }
        }

        /// <summary>
        /// Writes each device name directly as a device-name element inside its own list node.
        /// </summary>
        void AddDevices (ref XmlDocument doc, ref XmlNode commandNode)
        {
            var listnode = doc.CreateElement (X_LIST);
            commandNode.AppendChild (listnode);

            if (Devices != null && Devices.Count > 0)
            {
                foreach (string name in Devices)
                {
                    var el = doc.CreateElement (X_DEVICENAME);
                    el.AppendChild (doc.CreateTextNode (name));
                    listnode.AppendChild (el);
                }
            }
        }

        void GetDevices (ref XElement listNode)
        {
            Devices = null;
            Devices = new List<string> ();

            var elements = from el in listNode.Elements (X_DEVICENAME) select el;
            foreach (XElement el in elements)
            {
                // The element text is the device name.
                Devices.Add (el.Value);
            }
        }

        public override Byte[] GetXml ()
        {
            Byte[] buf = null;

            XmlDocument doc = null;
            XmlNode docNode = null;

            try
            {
                CreateInitialXml (ref doc, ref docNode);

                AddXmlElementLevel2 (ref doc, ref docNode, X_COMMAND_ID, CommandId2Str ());
                AddXmlElementLevel2 (ref doc, ref docNode, X_STATUS, StatusResultId2Str ());

                // Order matters: InitfromXmlInternal assigns the list children by position, so
                // groups, icons and devices must be written in this sequence.
                AddListGroup (ref doc, ref docNode);
                AddDeviceIcons (ref doc, ref docNode);
                AddDevices (ref doc, ref docNode);

                buf = XmlDocument2ByteArray (doc);
            }
            catch
            {
                // Returns null instead of a partial buffer when any writer throws.
                buf = null;
            }

            return (buf);
        }

        protected override void InitfromXmlInternal (XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.GetGroupConAndDevicesRespCmd)
                {
                    Int32 tempshort = GetXmlValueInt (abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult) tempshort;

                    // Only direct list children of the message element are collected.
                    var listElements = from el in abstracts.Elements (X_LIST) select el;
                    XElement[]listNodes = listElements.ToArray();
                    // Any count other than three skips all three readers. The collections then
                    // keep their previous contents while the status keeps the value just read.
                    if (listNodes.Length == 3)
                    {
                        // Positions 0, 1 and 2 must match the write order in GetXml.
                        GetListGroup (ref listNodes[ 0 ]);
                        GetDeviceIcons (ref listNodes[ 1 ]);
                        GetDevices (ref listNodes[ 2 ]);
                    }
                }
                else
                {
                    Init (ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // Any exception in the readers that they do not catch themselves ends here and
                // marks the message Fail.
                Init (ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
        #endregion      // end RemoteMessage methods
    }
}
