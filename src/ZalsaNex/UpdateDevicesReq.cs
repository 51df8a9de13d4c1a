/*
 * Carries a batch of device changes as an XML message, where each Device_Struct in deviceCol is
 * paired by index with an UpdateType in typeCol. GetXml writes the command id, the status and one
 * device element per entry, with both icons as base64. InitfromXmlInternal reads these back
 * through GetDevices, rebuilding both lists in the same order. A command id other than
 * UpdateDevicesReqCmd, or any parse error, leaves the message marked Fail with unknown endpoints.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{

    [Serializable]
    public class UpdateDevicesReq : BaseMessage<UpdateDevicesReq>
    {
        public UpdateDevicesReq()
            : base()
        {
            CommandId = DraneRenRemoteCmd.UpdateDevicesReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            
            deviceCol = new List<Device_Struct>();
            typeCol = new List<UpdateType>();        
        }

        /// <summary>
        /// Stores the given list references, not copies. typeCol needs at least as many entries as
        /// deviceCol, or GetXml returns null.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
                        List<Device_Struct> devices, List<UpdateType>types)
        {
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            deviceCol = devices;
            typeCol = types;
        }


        /// <summary>
        /// These are parallel lists: entry i of typeCol is the update reason for entry i of
        /// deviceCol.
        /// </summary>
        public List<Device_Struct> deviceCol;
        public List<UpdateType> typeCol;



        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        /// <summary>
        /// Element order inside each device matters: reason, user key, name, then icon_normal and
        /// icon_gray as two X_BYTES elements that GetDevices tells apart only by position.
        /// </summary>
        private void AddDevices(ref XmlDocument doc, ref XmlNode commandNode)
        {
            if (deviceCol != null && deviceCol.Count > 0)
            {
                for (int i = 0; i < deviceCol.Count; i++)
                {
                    XmlNode deviceNode = doc.CreateElement(X_DEVICE);

                    XmlNode typeNode = doc.CreateElement(X_REASON);
                    typeNode.AppendChild(doc.CreateTextNode("" + (int)typeCol[i]));
                    deviceNode.AppendChild(typeNode);

                    XmlNode userNode = doc.CreateElement(X_USERGUID);
                    userNode.AppendChild(doc.CreateTextNode("" + deviceCol[i].pk));
                    deviceNode.AppendChild(userNode);

                    XmlNode descNode = doc.CreateElement(X_DEVICENAME);
                    descNode.AppendChild(doc.CreateTextNode(deviceCol[i].name));
                    deviceNode.AppendChild(descNode);

                    string encodedString;
                    try
                    {
                        Device_Struct device = deviceCol[i];
                        
                        // Convert.ToBase64String throws on a null array, so the catch writes a
                        // missing icon as an empty X_BYTES element that keeps its slot.
                        encodedString = Convert.ToBase64String(device.icon_normal);
                        XmlNode byteNode1 = doc.CreateElement(X_BYTES);
                        byteNode1.AppendChild(doc.CreateTextNode(encodedString));
                        deviceNode.AppendChild(byteNode1);
                    }
                    catch
                    {
                        //null
                        XmlNode byteNode1 = doc.CreateElement(X_BYTES);
                        byteNode1.AppendChild(doc.CreateTextNode(""));
                        deviceNode.AppendChild(byteNode1);
                    }

                    try
                    {
                        encodedString = Convert.ToBase64String(deviceCol[i].icon_gray);
                        XmlNode byteNode2 = doc.CreateElement(X_BYTES);
                        byteNode2.AppendChild(doc.CreateTextNode(encodedString));
                        deviceNode.AppendChild(byteNode2);
                    }
                    catch
                    {
                        //null
                        XmlNode byteNode2 = doc.CreateElement(X_BYTES);
                        byteNode2.AppendChild(doc.CreateTextNode(""));
                        deviceNode.AppendChild(byteNode2);
                    }

                    commandNode.AppendChild(deviceNode);
                }
            }

        }
        /// <summary>
        /// Replaces both lists, so any entries present before parsing are discarded. A device with
        /// no X_BYTES elements keeps the default icon fields.
        /// </summary>
        private void GetDevices(XElement abstracts)
        {
            deviceCol = null;
            deviceCol = new List<Device_Struct>();
            typeCol = new List<UpdateType>();
            IEnumerable<XElement> els = from el in abstracts.Elements(X_DEVICE) select el;
            foreach (XElement thisDevice in els)
            {
                Device_Struct device = new Device_Struct();
                int typeInt = GetXmlValueInt(thisDevice, X_REASON);
                typeCol.Add((UpdateType)typeInt);

                string keyStr = GetXmlValueString(thisDevice, X_USERGUID);
                device.pk = String2Decimal(keyStr);

                string nameStr = GetXmlValueString(thisDevice, X_DEVICENAME);
                device.name = nameStr;

                IEnumerable<XElement> byteEls = from byteEl in thisDevice.Elements(X_BYTES) select byteEl;
                int arrayCnt = 0;
                foreach (XElement arrayString in byteEls)
                {
                    // The first X_BYTES element is icon_normal and the second is icon_gray; any
                    // further ones are ignored. Empty text restores null, mirroring AddDevices.
                    switch (arrayCnt)
                    {
                        case 0:
                            {
                                string convertString1 = arrayString.Value;
                                if (convertString1.CompareTo("") != 0)
                                {
                                    byte[] result1 = Convert.FromBase64String(convertString1);
                                    device.icon_normal = result1;
                                }
                                else
                                {
                                    device.icon_normal = null;
                                }
                                break;
                            }
                        case 1:
                            {
                                string convertString2 = arrayString.Value;
                                if (convertString2.CompareTo("") != 0)
                                {
                                    byte[] result2 = Convert.FromBase64String(convertString2);
                                    device.icon_gray = result2;
                                }
                                else
                                {
                                    device.icon_gray = null;
                                }
                                break;
                            }
                    }
                    arrayCnt++;
                }

                deviceCol.Add(device);
            }
        }         

        /// <summary>
        /// Any failure while building, such as typeCol being shorter than deviceCol, yields null
        /// rather than a partial payload.
        /// </summary>
        public override byte[] GetXml()
        {
            byte[] response = null;
            XmlDocument doc = null;
            XmlNode rootNode = null;

            try
            {
                CreateInitialXml(ref doc, ref rootNode);
                AddXmlElementLevel2(ref doc, ref rootNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref doc, ref rootNode, X_STATUS, StatusResultId2Str());
                AddDevices(ref doc, ref rootNode);
                response = XmlDocument2ByteArray(doc);
            }
            catch
            {
                response = null;
            }
            return response;
        }

        /// <summary>
        /// Status and devices are read only when the command id matches; otherwise the message
        /// becomes a Fail reply.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.UpdateDevicesReqCmd)
                {
                    int resultInt = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)resultInt;
                    GetDevices(abstracts);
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
    }
}
