/*
 * Carries equalizer settings as XML: an EQ preset code, a limiter value and an enable flag. The
 * limiter is stored through a clamping property, so values set by the constructor, by Init or by
 * InitfromXmlInternal all stay within 0 to 240. GetXml writes the preset as integer text and the
 * other two as typed values. InitfromXmlInternal reads them back; a failed preset read falls back
 * to Unknown, while any other failed read resets the message to Fail.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Xml;

namespace ZalsaNex
{
    [System.Serializable]
    public class ClearStethEqSettingsNotif : BaseMessage<ClearStethEqSettingsNotif>
    {
        public ClearStethEqEnum _eqSetting;

        /// <summary>
        /// Backing store for _limiterValue; assign it only through the property so the 0 to 240
        /// range holds.
        /// </summary>
        private int _internalLimiterValue;
        /// <summary>
        /// Although it has a field-style name, this is a property whose setter clamps: -5 is stored
        /// as 0, 300 as 240, and 120 is stored unchanged.
        /// </summary>
        public int _limiterValue
        {
            get
            {
                return _internalLimiterValue;
            }
            set
            {
                int val = value;
                if (val < 0)
                {
                    val = 0;
                }
                else if (val > 240)   // range from ClearSteth engineers
                {
                    val = 240;
                }

                _internalLimiterValue = val;
            }
        }

        public bool _enableEq;

        public ClearStethEqSettingsNotif()
            : base()
        {
            CommandId = DraneRenRemoteCmd.ClearStethEqSettingsNotifCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
    
            _eqSetting = ClearStethEqEnum.Unknown;
            // This assignment also goes through the clamping setter.
            _limiterValue = 0;
            _enableEq = false;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, ClearStethEqEnum eqSetting, int limiterValue, bool enableEq)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;

            _eqSetting = eqSetting;
            _limiterValue = limiterValue;
            _enableEq = enableEq;
            
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }


        public override byte[] GetTransportByteStream()
        {
            return (GetByteStream(this));
        }


        private string ClearStethEqEnum2Str(ClearStethEqEnum eqSetting)
        {
            // Converts the preset to its numeric value as text, so a member with value 4 is
            // written as "4".
            return (((int)(eqSetting)).ToString());
        }

        public override byte[] GetXml()
        {
            byte[] theData = null;
            XmlDocument doc = null;
            XmlNode Level1 = null;

            try
            {
                CreateInitialXml(ref doc, ref Level1);    // create the InitialXML

                AddXmlElementLevel2(ref doc, ref Level1, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref doc, ref Level1, X_STATUS, StatusResultId2Str());
                //NOTE: Turns out .Net XmlDocument.BuildNodeContent does not handle conversion of int enums 
                //  to string enum so we have to convert it manually below.
                AddXmlElementLevel2(ref doc, ref Level1, X_EQSETTING, ClearStethEqEnum2Str(_eqSetting));
                // The getter returns the clamped value, so this element never holds a number
                // outside 0 to 240.
                AddXmlElementLevel2(ref doc, ref Level1, X_LIMITERVALUE, _limiterValue);
                AddXmlElementLevel2(ref doc, ref Level1, X_ENABLEEQ, _enableEq);



                
                theData = XmlDocument2ByteArray(doc);
            }
            catch
            {
                // Any failure while building the XML returns null rather than throwing.
                theData = null;
            }

            return (theData);
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.ClearStethEqSettingsNotifCmd)
                {
                    int statusId = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusId;
                    // The preset has its own try, so if its read throws, only the preset falls
                    // back to Unknown and the status already read is kept.
                    try
                    {
                        _eqSetting = (ClearStethEqEnum)GetXmlValueInt(abstracts, X_EQSETTING);
                    }
                    catch
                    {
                        _eqSetting = ClearStethEqEnum.Unknown;
                    }
                    // A received limiter is clamped again by the setter, so a sender's 500 is
                    // stored as 240 instead of failing the parse.
                    _limiterValue = GetXmlValueInt(abstracts, X_LIMITERVALUE);
                    _enableEq = GetXmlValueBool(abstracts, X_ENABLEEQ);
                }
                else
                {
                    // A different command resets the message through the three-argument Init
                    // overload with a Fail result.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch (Exception)
            {
                // Reached when the status, limiter or flag read throws.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }

        }


    }
}
