/*
 * Carries four vital sign readings: blood pressure, temperature, pulse and SpO2. Each reading has
 * an enabled flag and a manual entry flag, and a further flag says whether the temperature is in
 * Celsius. Init sets every field at once. GetXml writes one element per field in a fixed order,
 * InitfromXmlInternal reads them back by element name, and GetJson renders the same fields as a
 * flat JSON object of strings. The temperature is held at full precision and is rounded to one
 * decimal only when read through _temperature, so every output sees the rounded value.
 */
using System;
using System.CodeDom;
using System.Xml;
using System.Xml.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

namespace ZalsaNex
{
    /// <summary>
    /// To notify VRU for CVL vitals data. This includes the vitals enabled and the vitals reading value.
    /// </summary>

    [Serializable()]
    public class CVLVitalsNotif : BaseMessage<CVLVitalsNotif>
    {
        /// <summary>
        /// Unrounded temperature as it was set; only the _temperature property reads or writes it.
        /// </summary>
        private decimal _internalTemperature;
        public decimal _temperature
        {
            get
            {
                // Math.Round on a decimal with no mode given rounds halves to even, so 37.25 reads
                // as 37.2, 37.35 reads as 37.4 and 37.26 reads as 37.3.
                return Math.Round(_internalTemperature, 1);
            }
            set
            {
                // The setter keeps the full value, so repeated reads never compound the rounding.
                _internalTemperature = value;
            }
        }

        public Boolean _bpEnabled;
        public Boolean _bpManualEntry;
        public Int32 _systolic;
        public Int32 _diastolic;

        public Boolean _tempEnabled;
        public Boolean _tempManualEntry;
        public Boolean _isCelsius;

        public Boolean _pulseEnabled;
        public Boolean _pulseManualEntry;
        public Int32 _pulse;

        public Boolean _spo2Enabled;
        public Boolean _spo2ManualEntry;
        public Int32 _spo2;

        public CVLVitalsNotif()
          : base()
        {
            CommandId = DraneRenRemoteCmd.CVLVitalsNotifCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            _bpEnabled = false;
            _bpManualEntry = false;
            _systolic = 0;
            _diastolic = 0;
            _tempEnabled = false;
            _tempManualEntry = false;
            _temperature = 0;
            _isCelsius = false;
            _pulseEnabled = false;
            _pulseManualEntry = false;
            _pulse = 0;
            _spo2Enabled = false;
            _spo2ManualEntry = false;
            _spo2 = 0;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, 
            Boolean bpEnabled, Boolean  bpManualEntry, Int32  systolic, Int32  diastolic, 
            Boolean  tempEnabled,Boolean  tempManualEntry, decimal temperature, Boolean  isCelsius,
            Boolean  pulseEnabled, Boolean  pulseManualEntry, Int32  pulse, 
            Boolean  spo2Enabled, Boolean  spo2ManualEntry, Int32  spo2)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            _bpEnabled = bpEnabled;
            _bpManualEntry = bpManualEntry;
            _systolic = systolic;
            _diastolic = diastolic;
            _tempEnabled = tempEnabled;
            _tempManualEntry = tempManualEntry;
            _temperature = temperature;
            _isCelsius = isCelsius;
            _pulseEnabled = pulseEnabled;
            _pulseManualEntry = pulseManualEntry;
            _pulse = pulse;
            _spo2Enabled = spo2Enabled;
            _spo2ManualEntry =spo2ManualEntry;
            _spo2 = spo2;
            // The status is reset to NoStatus, so the notification starts without a result.
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }
        public override byte[] GetXml()
        {
            byte[] data = null;
            XmlDocument doc = null;
            XmlNode commandNode = null;

            try
            {
                CreateInitialXml(ref doc, ref commandNode);
                AddXmlElementLevel2(ref doc, ref commandNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref doc, ref commandNode, X_STATUS, StatusResultId2Str());
                AddXmlElementLevel2(ref doc, ref commandNode, X_BPENABLED, _bpEnabled);
                AddXmlElementLevel2(ref doc, ref commandNode, X_BPMANENTRY, _bpManualEntry);
                AddXmlElementLevel2(ref doc, ref commandNode, X_SYSTOLIC, _systolic);
                AddXmlElementLevel2(ref doc, ref commandNode, X_DIASTOLIC, _diastolic);
                AddXmlElementLevel2(ref doc, ref commandNode, X_TEMPENABLED, _tempEnabled);
                AddXmlElementLevel2(ref doc, ref commandNode, X_TEMPMANENTRY, _tempManualEntry);
                // Reads through the property, so the XML holds the value rounded to one decimal.
                AddXmlElementLevel2(ref doc, ref commandNode, X_TEMPERATURE, _temperature);
                AddXmlElementLevel2(ref doc, ref commandNode, X_ISCELSIUS, _isCelsius);
                AddXmlElementLevel2(ref doc, ref commandNode, X_PULSEENABLED, _pulseEnabled);
                AddXmlElementLevel2(ref doc, ref commandNode, X_PULSEMANENTRY, _pulseManualEntry);
                AddXmlElementLevel2(ref doc, ref commandNode, X_PULSE, _pulse);
                AddXmlElementLevel2(ref doc, ref commandNode, X_SPO2ENABLED, _spo2Enabled);
                AddXmlElementLevel2(ref doc, ref commandNode, X_SPO2MANENTRY, _spo2ManualEntry);
                AddXmlElementLevel2(ref doc, ref commandNode, X_SPO2, _spo2);
                data = XmlDocument2ByteArray(doc);
            }
            catch
            {
                data = null;
            }

            return data;

        }

        public String GetJson()
        {
            String str = "";
            // Every value, numbers included, is written as a quoted string, and booleans come out
            // as True or False from Boolean.ToString.
            str = "{\"BPEnabled\":\"" + _bpEnabled.ToString() + "\",";
            str = str + "\"BPManEntry\":\"" + _bpManualEntry.ToString() + "\",";
            str = str + "\"Systolic\":\"" + _systolic.ToString() + "\",";
            str = str + "\"Diastolic\":\"" + _diastolic.ToString() + "\",";
            str = str + "\"TempEnabled\":\"" + _tempEnabled.ToString() + "\",";
            str = str + "\"TempManEntry\":\"" + _tempManualEntry.ToString() + "\",";
            // The rounded temperature again, so a stored 36.84 is written as "36.8".
            str = str + "\"Temperature\":\"" + _temperature.ToString() + "\",";
            str = str + "\"IsCelsius\":\"" + _isCelsius.ToString() + "\",";
            str = str + "\"PulseEnabled\":\"" + _pulseEnabled.ToString() + "\",";
            str = str + "\"PulseManEntry\":\"" + _pulseManualEntry.ToString() + "\",";
            str = str + "\"Pulse\":\"" + _pulse.ToString() + "\",";
            str = str + "\"Spo2Enabled\":\"" + _spo2Enabled.ToString() + "\",";
            str = str + "\"Spo2ManEntry\":\"" + _spo2ManualEntry.ToString() + "\",";
            // Last member, so no comma follows it before the closing brace.
            str = str + "\"Spo2\":\"" + _spo2.ToString() + "\"";
            str = str + "}";
            return str;

        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;
                if (CommandId == DraneRenRemoteCmd.CVLVitalsNotifCmd)
                {
                    int intStatus = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)intStatus;
                    // Unlike the session messages, no field here has its own fallback, so a
                    // failure reading any element goes to the outer catch.
                    _bpEnabled = GetXmlValueBool(abstracts, X_BPENABLED);
                    _bpManualEntry = GetXmlValueBool(abstracts, X_BPMANENTRY);
                    _systolic = GetXmlValueInt(abstracts, X_SYSTOLIC);
                    _diastolic = GetXmlValueInt(abstracts, X_DIASTOLIC);
                    _tempEnabled = GetXmlValueBool(abstracts, X_TEMPENABLED);
                    _tempManualEntry = GetXmlValueBool(abstracts, X_TEMPMANENTRY);
                    // Goes through the setter, so the parsed value is kept as sent and is rounded
                    // only when read.
                    _temperature =GetXmlValueDecimal(abstracts, X_TEMPERATURE);
                    _isCelsius = GetXmlValueBool(abstracts, X_ISCELSIUS);
                    _pulseEnabled = GetXmlValueBool(abstracts, X_PULSEENABLED);
                    _pulseManualEntry = GetXmlValueBool(abstracts, X_PULSEMANENTRY);
                    _pulse = GetXmlValueInt(abstracts, X_PULSE);
                    _spo2Enabled = GetXmlValueBool(abstracts, X_SPO2ENABLED);
                    _spo2ManualEntry = GetXmlValueBool(abstracts, X_SPO2MANENTRY);
                    _spo2 = GetXmlValueInt(abstracts, X_SPO2);
                }
                else
                {
                    // A wrong command id calls Init with unknown endpoints and the Fail result.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // Any exception while reading the elements leads to the same Init call.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
