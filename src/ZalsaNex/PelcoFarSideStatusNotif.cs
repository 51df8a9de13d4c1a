/*
 * Carries one boolean enabled flag between endpoints in the message family's XML form. Init sets
 * the endpoints and the flag and resets status. GetXml writes the command id, status and flag, and
 * returns null on any exception. InitfromXmlInternal restores the status and flag when the command
 * id matches. Otherwise, or on any exception, it calls base.Init to mark the message Fail with
 * Unknown endpoints.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    [Serializable]
    public class PelcoFarSideStatusNotif : BaseMessage<PelcoFarSideStatusNotif>
    {

        /// <summary>
        /// Defaults to false; a failed parse does not reset it, so it keeps the value it had
        /// before.
        /// </summary>
        public bool _enabled;

        public PelcoFarSideStatusNotif()
        {
            CommandId = DraneRenRemoteCmd.PelcoFarSideStatusNotifCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            _enabled = false;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            bool enabled)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            _enabled = enabled;

           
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

                AddXmlElementLevel2(ref xmlDoc, ref nodeLevel1, X_ENABLED, _enabled);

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
                // The incoming id is stored before it is checked, so a mismatched message still
                // reports that id alongside a Fail status.
                CommandId           = cmd;

                if (CommandId == DraneRenRemoteCmd.PelcoFarSideStatusNotifCmd)
                {
                   
                    int intStatus       = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId      =  (DraneRenRemoteCmdResult)intStatus;
                    // Read last, so an exception from the status read leaves the flag untouched.
                    _enabled = GetXmlValueBool(abstracts, X_ENABLED);
                }

                else
                {
                    base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }

            catch
            {
                base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }

    }
}
