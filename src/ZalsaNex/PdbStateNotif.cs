/*
 * Carries an AC-power flag, a decimal battery level and a drawer-locked flag between endpoints in
 * XML form. Init sets all three values plus the endpoints and resets status. GetXml writes the
 * command id and status, then the three values in field order. InitfromXmlInternal reads them back
 * with the matching bool, decimal and bool getters. A wrong command id, or any exception during
 * parsing, leaves status Fail with Unknown endpoints.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    [Serializable]
    public class PdbStateNotif : BaseMessage<PdbStateNotif>
    {
        public bool _isACPower;
        /// <summary>
        /// Neither Init nor InitfromXmlInternal checks a range here, so any decimal is accepted.
        /// </summary>
        public decimal _batteryLevel;
        public bool _isDrawerLocked;

        public PdbStateNotif()
        {
            CommandId = DraneRenRemoteCmd.PdbStateNotifCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            _isACPower = false;
            _batteryLevel = 0;
            _isDrawerLocked = false;

        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            bool isACPower, decimal batteryLevel, bool isDrawerLocked)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            _isACPower      = isACPower;
            _batteryLevel   = batteryLevel;
            _isDrawerLocked = isDrawerLocked;

            // Init has no status parameter, so status is always reset to NoStatus.
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        public override byte[] GetTransportByteStream()
        {
            return (GetByteStream(this));
        }

        public override byte[] GetXml()
        {
            byte[] arrXml = null;
            XmlDocument xmlDoc = null;
            XmlNode nodeLevel1 = null;

            try
            {
                CreateInitialXml(ref xmlDoc, ref nodeLevel1);

                AddXmlElementLevel2(ref xmlDoc, ref nodeLevel1, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref xmlDoc, ref nodeLevel1, X_STATUS, StatusResultId2Str());

                // The values go out in the same order InitfromXmlInternal reads them: AC power,
                // battery level, then drawer lock.
                AddXmlElementLevel2(ref xmlDoc, ref nodeLevel1, X_ISACPOWER, _isACPower);
                AddXmlElementLevel2(ref xmlDoc, ref nodeLevel1, X_BATTERYLEVEL, _batteryLevel);
                AddXmlElementLevel2(ref xmlDoc, ref nodeLevel1, X_ISDRAWERLOCKED, _isDrawerLocked);


                arrXml = XmlDocument2ByteArray(xmlDoc);
            }

            catch
            {
                arrXml = null;
            }

            return (arrXml);
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // If any read below throws, the catch marks the message Fail; fields assigned
                // before the throwing read keep their new values.
                CommandId           = cmd;

                if (CommandId == DraneRenRemoteCmd.PdbStateNotifCmd)
                {

                    int intStatus           = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId          = (DraneRenRemoteCmdResult)intStatus;
                    _isACPower              = GetXmlValueBool(abstracts, X_ISACPOWER);
                    _batteryLevel           = GetXmlValueDecimal(abstracts, X_BATTERYLEVEL);
                    _isDrawerLocked         = GetXmlValueBool(abstracts, X_ISDRAWERLOCKED);
                    
                }

                else
                {
                    // A three-argument call cannot bind to this type's five-parameter Init, so it
                    // reaches the inherited overload that sets the endpoints and a result; the
                    // three payload fields are left unchanged.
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
