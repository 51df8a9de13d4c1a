/*
 * Builds and parses a request whose payload is a list of device icon entries, each carrying a
 * command code, a key string, a type code and a version. GetXml writes the header, then
 * AddDeviceIcons nests a list element with one device child per entry. InitfromXmlInternal reads
 * the header, then GetDeviceIcons rebuilds the collection from those children. Both sides map the
 * four values to TAG1 through TAG4 in that order, and enum values travel as integers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    [Serializable()]
    public class GetGroupConAndDevicesReq : BaseMessage< GetGroupConAndDevicesReq >
    {
        /// <summary>
        /// Starts as an empty list; Init replaces it with the caller's list reference.
        /// </summary>
        public List<DeviceIcon_Struct> devIconCol;

        #region Construction/Destructor/Init

        public GetGroupConAndDevicesReq ()
        {
            CommandId = DraneRenRemoteCmd.GetGroupConAndDevicesReqCmd;

            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            devIconCol = new List<DeviceIcon_Struct>();
        }

        public void Init (ApplicationEndpoint sourceEndpoint,
                            ApplicationEndpoint destinationEndpoint,
                            List<DeviceIcon_Struct> deviceicons)
        {
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;

            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;

            // The caller's list is kept as is. A null list makes the foreach in AddDeviceIcons
            // throw, so GetXml then returns null.
            devIconCol = deviceicons;
        }

        #endregion    // end Construction/Destructor/Init

        #region RemoteMessage methods

        public override Byte[] GetTransportByteStream ()
        {
            return (GetByteStream (this));
        }

        /// <summary>
        /// Writes each entry as a device element; an empty collection still yields an empty list
        /// element.
        /// </summary>
        void AddDeviceIcons (ref XmlDocument doc, ref XmlNode commandNode)
        {
            var list = doc.CreateElement (X_LIST);

            foreach (var icon in devIconCol)
            {
                var el = doc.CreateElement (X_DEVICE);

                var tag1 = doc.CreateElement (X_TAG1);
                // Concatenating with an empty string turns the enum's integer value into text, for
                // example a command value of 2 becomes "2".
                tag1.AppendChild (doc.CreateTextNode ("" + (int) icon.command));
                el.AppendChild (tag1);

                var tag2 = doc.CreateElement (X_TAG2);
                // Pk is already a string and is written unchanged.
                tag2.AppendChild (doc.CreateTextNode (icon.Pk));
                el.AppendChild (tag2);

                var tag3 = doc.CreateElement (X_TAG3);
                tag3.AppendChild (doc.CreateTextNode ("" + (int) icon.type));
                el.AppendChild (tag3);

                var tag4 = doc.CreateElement (X_TAG4);
                tag4.AppendChild (doc.CreateTextNode ("" + icon.Version));
                el.AppendChild (tag4);

                list.AppendChild (el);
            }

            commandNode.AppendChild (list);
        }

        void GetDeviceIcons (ref XElement abstracts)
        {
            // Replaces the collection so parsed entries never mix with earlier ones.
            devIconCol = null;
            devIconCol = new List<DeviceIcon_Struct> ();

            // A missing list element leaves list null and the Elements call throws, so the caller
            // marks the message Fail.
            XElement list = abstracts.Element (X_LIST);
            var elements = from el in list.Elements (X_DEVICE) select el;

            DeviceIcon_Struct icon;
            foreach (XElement el in elements)
            {
                icon = new DeviceIcon_Struct ();

                // Each value is read from the tag it was written to, with integers cast back to
                // the enum types.
                icon.command = (DeviceIcon_Com) GetXmlValueInt (el, X_TAG1);
                icon.Pk = GetXmlValueString (el, X_TAG2);
                icon.type = (DeviceIcon_Type) GetXmlValueInt (el, X_TAG3);
                icon.Version = GetXmlValueInt (el, X_TAG4);

                devIconCol.Add (icon);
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

                // Device entries follow the header elements.
                AddDeviceIcons (ref doc, ref docNode);

                buf = XmlDocument2ByteArray (doc);
            }
            catch
            {
                // Returns null instead of a partial buffer when building fails.
                buf = null;
            }

            return (buf);
        }

        protected override void InitfromXmlInternal (XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.GetGroupConAndDevicesReqCmd)
                {
                    Int32 tempshort = GetXmlValueInt (abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult) tempshort;

                    GetDeviceIcons (ref abstracts);
                }
                else
                {
                    Init (ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                Init (ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
        #endregion      // end RemoteMessage methods

    }
}
