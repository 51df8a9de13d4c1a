/*
 * Carries a device status notification between application endpoints, holding one status value and
 * one device string. A sender fills it through Init and turns it into bytes with GetXml, which
 * writes the command id, the result status, the status as its integer value and the device text
 * under one command node. A receiver rebuilds the fields in InitfromXmlInternal by reading the
 * same element names back. Exceptions are caught on both paths: writing then yields null, and
 * reading falls back to a Fail result.
 */
using System;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

using System.Xml;
using System.Xml.Schema;

namespace ZalsaNex
{
    [Serializable]
    public class UpdateDeviceStatusNotif : BaseMessage<UpdateDeviceStatusNotif>
    {
        /// <summary>
        /// A fresh instance reports Disabled and an empty device string until Init or an incoming
        /// message supplies other values.
        /// </summary>
        public DeviceStatusEnum _deviceStatus = DeviceStatusEnum.Disabled;
        public String _device = "";
        public UpdateDeviceStatusNotif()
        {
            // The command id is fixed here and Init never changes it, so it is what marks the
            // serialized message as this type; both endpoints start as Unknown.
            CommandId = DraneRenRemoteCmd.UpdateDeviceStatusNotifCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;

        }

        public void Init(ApplicationEndpoint sourceEndpoint, 
            ApplicationEndpoint destinationEndpoint,
            DeviceStatusEnum deviceStatus,
            String device)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            _deviceStatus = deviceStatus;
            _device = device;
            // Outgoing notifications always start with NoStatus, whatever result the object held
            // before.
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;

        }

        public override Byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }
        /// <summary>
        /// Writes the enum by its underlying integer, not its name, so a member whose value is 3
        /// travels as "3" and is cast straight back on read.
        /// </summary>
        private String DeviceStatus2Str(DeviceStatusEnum deviceStatus)
        {
            return ((Int32)deviceStatus).ToString();
        }
        public override Byte[] GetXml()
        {
            Byte[] retByte = null;
            System.Xml.XmlDocument xmlDoc = null;
            System.Xml.XmlNode commandNode = null;
            try
            {
                CreateInitialXml(ref xmlDoc, ref commandNode);
                AddXmlElementLevel2(ref xmlDoc, ref commandNode, this.X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref xmlDoc, ref commandNode, this.X_STATUS, StatusResultId2Str());

                AddXmlElementLevel2(ref xmlDoc, ref commandNode, this.X_DEVICESTATUS, DeviceStatus2Str(_deviceStatus));
                AddXmlElementLevel2(ref xmlDoc, ref commandNode, this.X_DEVICE, _device);

                // Any exception while building the document skips this assignment, and the method
                // returns null, so callers must check for null before sending.
                retByte = base.XmlDocument2ByteArray(xmlDoc);
            }
            catch { retByte = null; }

            return retByte;

        }

        protected override void InitfromXmlInternal(System.Xml.Linq.XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // CommandId takes the received command before the check, so a mismatched command
                // is still recorded on the object.
                CommandId = cmd;
                if (CommandId == DraneRenRemoteCmd.UpdateDeviceStatusNotifCmd)
                {
                    Int32 resId = GetXmlValueInt(abstracts, this.X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)resId;

                    // The integer is cast with no range check, so a number with no matching member
                    // still becomes a DeviceStatusEnum value.
                    _deviceStatus = (DeviceStatusEnum)GetXmlValueInt(abstracts, X_DEVICESTATUS);
                    _device = GetXmlValueString(abstracts, X_DEVICE);
                }
                else
                {
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // Any exception thrown while reading ends here with a Fail result, and fields
                // assigned before the failing read keep their new values.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }

    }

}
