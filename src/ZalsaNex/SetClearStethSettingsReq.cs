/*
 * Carries ClearSteth audio settings (an EQ choice, a limiter value and an EQ on/off flag)
 * alongside the inherited source, destination and status. GetXml writes them as child elements
 * after the command id and status, and InitfromXmlInternal reads them back under the same tags.
 * The limiter value passes through a clamping property in the constructor, in Init and on the XML
 * path, so the stored value stays within 0 to 240.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.Xml.Schema;

namespace ZalsaNex
{
    /* We need to pass this information:

    Who are we and who do we want to talk to (source and destination above)
    What command are we trying to send?
    Are we just sending this out (CmdResult will be NoStatus) or is this a response
        for a command (result will be Success or Fail)
    If it is a response is there error information?
    What is the actual command data that we want to send.
     */

    [Serializable]
    public class SetClearStethSettingsReq : BaseMessage<SetClearStethSettingsReq>
    {
        /// <summary>
        /// Backing store for _limiterValue; assign through the property so the clamp applies.
        /// </summary>
        private int _internalLimiterValue;

        public ClearStethEqEnum _eqSetting;
        /// <summary>
        /// Property that clamps every assignment to 0..240: 300 stores 240, -5 stores 0, and 120
        /// stays 120.
        /// </summary>
        public int _limiterValue
        {
            get
            {
                return (_internalLimiterValue);
            }
            set
            {
                int newValue = value;

                if (newValue < 0)
                {
                    newValue = 0;
                }
                else if (newValue > 240)
                {
                    newValue = 240;
                }

                _internalLimiterValue = newValue;
            }
        }
        public bool _enableEq;

        public SetClearStethSettingsReq()
            : base()
        {
            CommandId = DraneRenRemoteCmd.SetClearStethSettingsReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            _eqSetting = ClearStethEqEnum.Unknown;
            // Assigned through the property; 0 is already in range.
            _limiterValue = 0;
            _enableEq = false;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, 
            ClearStethEqEnum eqSetting, int limiterValue, bool enableEq)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            _eqSetting = eqSetting;
            // An out-of-range limiterValue is clamped here rather than rejected, so any larger
            // input is carried as 240.
            _limiterValue = limiterValue;
            _enableEq = enableEq;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        public override byte[] GetTransportByteStream()
        {
            return (GetByteStream(this));
        }

        /// <summary>
        /// Sends the enum's integer value as text, not its name, so both sides must agree on the
        /// numbering.
        /// </summary>
        private string ClearStethEqEnum2Str(ClearStethEqEnum eqSetting)
        {
            return (((int) eqSetting).ToString());
        }
        public override byte[] GetXml()
        {
            byte[] xmlbytes = null;
            XmlDocument monitorParamXml = null;
            XmlNode monitorParamRoot = null;

            try
            {
                // must create the first two levels
                CreateInitialXml(ref monitorParamXml, ref monitorParamRoot);

                AddXmlElementLevel2(ref monitorParamXml, ref monitorParamRoot, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref monitorParamXml, ref monitorParamRoot, X_STATUS, StatusResultId2Str());

                AddXmlElementLevel2(ref monitorParamXml, ref monitorParamRoot, X_EQSETTING, ClearStethEqEnum2Str(_eqSetting));
                AddXmlElementLevel2(ref monitorParamXml, ref monitorParamRoot, X_LIMITERVALUE, _limiterValue);
                AddXmlElementLevel2(ref monitorParamXml, ref monitorParamRoot, X_ENABLEEQ, _enableEq);

                // finally convert it all to a byte array
                xmlbytes = XmlDocument2ByteArray(monitorParamXml);

            }
            catch
            {
                // Any failure returns null instead of a partial document.
                xmlbytes = null;
            }

            return xmlbytes;
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;
                if (CommandId == DraneRenRemoteCmd.SetClearStethSettingsReqCmd)
                {
                    int s = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)s;

                    // Only the EQ read has its own catch: a missing or malformed EQ element falls
                    // back to Unknown and parsing continues. A number outside the enum's members
                    // does not throw on the cast and is kept.
                    try
                    {
                        _eqSetting = (ClearStethEqEnum) GetXmlValueInt(abstracts, X_EQSETTING);
                        
                    }
                    catch
                    {
                        _eqSetting = ClearStethEqEnum.Unknown; ;
                    }

                    // The limiter read goes through the clamp, so 500 in the XML stores 240. A
                    // failure here or in the flag read jumps to the outer catch with status and EQ
                    // already updated.
                    _limiterValue = GetXmlValueInt(abstracts, X_LIMITERVALUE);
                    _enableEq = GetXmlValueBool(abstracts, X_ENABLEEQ);
                }
                else
                {
                    // A mismatched command id leaves the settings untouched and falls back to the
                    // three-argument Init with Unknown endpoints and Fail.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail); ;
                }
            }
            catch
            {
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail); ;
            }

        }
    }

}
