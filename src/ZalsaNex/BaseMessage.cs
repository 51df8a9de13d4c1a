/*
 * Frames messages for a binary transport. Each message is a 13-byte header, written low byte
 * first, holding a check pattern, the total length, a command id, source and destination endpoints
 * and an XML flag. The payload after it is UTF-8 XML rooted at a Command element, an opaque byte
 * array, or a serialized TransportMessage that wraps an object of type T. Every framing path
 * (GetByteStream, XmlDocument2ByteArray, ByteArrayEncapsulation, GenerateMessageHeader) goes
 * through AddMessageHeader, which reads CommandId, the endpoints and IsXml from the instance, so
 * those must be set before framing. On receipt, GetMessageHeader validates and decodes the header,
 * and InitfromXml or InitfromByteArrayEncapsulation copies it into the fields and hands the
 * payload to a virtual hook, resetting to unknown endpoints with a Fail status on any error.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;
using System.Xml;
using System.Linq;
using System.IO;

namespace ZalsaNex
{
    /// <summary>
    /// Base for messages whose payload type is T. The header layout constants, XML element names
    /// and byte helpers here are shared by every subclass, and the instance state (CommandId,
    /// endpoints, IsXml) feeds the header each time a message is framed.
    /// </summary>
    [Serializable()]
    public abstract class BaseMessage<T>
    {
        /// <summary>
        /// Header size is the sum of its field widths: 2 (check pattern) + 4 (length) + 2 (command
        /// id) + 2 + 2 (endpoints) + 1 (XML flag) = 13, so the payload always begins at byte 13.
        /// </summary>
        public const Int32 MESSAGE_HEADER_DATA_BYTES = 13;

        //Message Offset Descriptions
        public const Int16 MSG_CHECK_PATTERN = 0x7CAB;
        /// <summary>
        /// Each offset below is the previous one plus that field's width, so inserting or resizing
        /// a field shifts every later offset, and MESSAGE_HEADER_DATA_BYTES must still equal
        /// MSG_PAYLOAD_OFFSET.
        /// </summary>
        public const Int32 MSG_CHECK_PATTERN_OFFSET = 0;

        /// <summary>
        /// The 4-byte length at offset 2 holds the total message size including this header, and
        /// GetMessageHeader rejects any buffer whose length differs from it.
        /// </summary>
        public const Int32 MSG_LENGTH_OFFSET = MSG_CHECK_PATTERN_OFFSET + 2;

        /// <summary>
        /// The offsets work out to 6 for the command id, 8 and 10 for the endpoints, 12 for the
        /// one-byte XML flag and 13 for the payload.
        /// </summary>
        public const Int32 MSG_COMMAND_ID_OFFSET = MSG_LENGTH_OFFSET + 4;
        public const Int32 MSG_SOURCE_ENDPOINT_OFFSET = MSG_COMMAND_ID_OFFSET + 2;
        public const Int32 MSG_DESTINATION_ENDPOINT_OFFSET = MSG_SOURCE_ENDPOINT_OFFSET + 2;
        public const Int32 MSG_IS_XML_OFFSET = MSG_DESTINATION_ENDPOINT_OFFSET + 2;
        public const Int32 MSG_PAYLOAD_OFFSET = MSG_IS_XML_OFFSET + 1;
        
        //Xml Tags
        protected string X_COMMAND = "Command";

        /// <summary>
        /// Element names used both when building XML with AddXmlElementLevel2 and when reading it
        /// with the GetXmlValue helpers. XML names are case-sensitive, so each value here is part
        /// of the wire format and sender and receiver must agree on it exactly; X_COMMAND above is
        /// the root element written by CreateInitialXml.
        /// </summary>
        protected string X_COMMAND_ID = "Id";
        protected string X_STATUS = "Status";
        protected string X_GROUPNAME = "GroupName";
        protected string X_USERNAME = "UserName";
        protected string X_USERID = "UserId";
        protected string X_ENTUSERID = "EntUserId";
        protected string X_USERGROUPNAME = "UserGroupName";
        protected string X_PASSWORD = "Password";
        protected string X_HASHEDPASSWORD = "HashedPassword";

        protected string X_ISACCEPTED = "IsAccepted";
        protected string X_TOKEN = "Token";
        protected string X_USER = "User";
        protected string X_CNCTUSERNAME = "CnctUserName";

        protected string X_CONNECTIONACCEPTED = "ConAccepted";
        protected string X_CALLERIP = "CallerIP";
        protected string X_CALLERAUDIOPORT = "CallerAudioPort";
        protected string X_CALLERVIDEOPORT = "CallerVideoPort";
        protected string X_CALLEEIP = "CalleeIP";
        protected string X_CALLEEAUDIOPORT = "CalleeAudioPort";
        protected string X_CALLEEVIDEOPORT = "CalleeVideoPort";
        protected string X_CALLERUSERNAME = "CallerUserName";
        protected string X_CALLEE_USERNAME = "Callee_UserName";

        protected string X_PELCOCOMMAND = "PelcoCommand";
        protected string X_PELCOSPEED = "PelcoSpeed";
        protected string X_CALLCONNECTIONID = "CallCnctnId";

        protected string X_CONFERENCEID = "ConferenceId";

        protected string X_FULLSTATUSUPDATE = "FullStatusUpdate";
        protected string X_INSESSION = "InSession";

        protected string X_BUTTONNAME = "ButtonName";
        protected string X_BUTTONID = "ButtonId";
        protected string X_BUTTON_EVENT_FLAG = "ButtonEventFlag";
        protected string X_MOUSE_EVENT_FLAG = "MouseEventFlag";
        protected string X_MOUSE_X_COORD = "XCoord";
        protected string X_MOUSE_Y_COORD = "YCoord";

        protected string X_PUBLICIP = "PublicIp";
        protected string X_PUBLICPORT = "PublicPort";
        protected string X_PRIVATEIP = "PrivateIp";
        protected string X_PRIVATEPORT = "PrivatePort";
        protected string X_TWO_WAY_COMM = "TwoWayComm";
        protected string X_UDP_CONNECTION_ESTAB = "ConnEstab";
        protected string X_UDP_CHAN_TYPE = "UdpChanType";
        protected string X_ONLINESTATUS = "OnlineStatus";

        protected string X_DYNAMICTEXT = "DynamicText";
        protected string X_TEXTID = "TextId";
        protected string X_TEXTTYPE = "TextType";
        protected string X_CALLMODE = "CallMode";
        protected string X_FONTFAMILY = "FontFamily";
        protected string X_FONTSTYLE = "FontStyle";
        protected string X_FONTWEIGHT = "FontWeight";
        protected string X_FONTSIZE = "FontSize";
        protected string X_PENTHICKNESS = "PenThickness";
        protected string X_BRUSHCOLOR = "BrushColor";

        protected string X_ENABLED = "Enabled";
        protected string X_FORCE = "Force";
        protected string X_FAILURESTATUS = "FailureStatus";
        protected string X_REASON = "Reason";
        
        protected string X_SYSADMIN = "SystemAdmin";

        protected string X_INSTADMIN = "InstAdmin";
        protected string X_GROUP = "Group";
        protected string X_DEVICE = "Device";

        protected string X_DEVICENAME = "DeviceName";
        protected string X_DEVICEINUSE = "DeviceInUse";

        protected string X_INST = "Institution";

        protected string X_INSTNAME = "InstitutionName";
        protected string X_STREET1 = "Street1"; 
        protected string X_STREET2 = "Street2";
        protected string X_CITY = "City";
        protected string X_STATEPROV = "StateProv";
        protected string X_ZIP = "Zip";

        protected string X_EXPS = "ExpS";
        protected string X_EXPE = "ExpE";
        protected string X_KEY1 = "Key1";
        protected string X_LIST = "List";
        protected string X_CALLEE_INSTNAME = "Callee_InstName";
        protected string X_CALLER_INSTNAME = "Caller_InstName";
        protected string X_FREQ = "Freq";
        protected string X_EMAIL = "Email";
        protected string X_NEWPASSWORD = "NewPassword";
        protected string X_HTMLARGS = "HtmlArgs";
        protected string X_ENDPOINT = "Endpoint";
        protected string X_ISONCALL = "IsOnCall";
        protected string X_ISRUNNING = "IsRunning";
        protected string X_STARTSTATUS = "StartStatus";
        protected string X_ACTION = "Action";
        protected string X_SSSTATUS = "SSStatus";
        protected string X_USERGUID = "UserGuid";
        protected string X_ISREADY = "IsReady";
        protected string X_ISVIDEOENABLED = "IsVideoEnabled";
        protected string X_DEVICESTATUS = "DeviceStatus";
        protected string X_STETHENABLED = "SethEnabled";
        protected string X_PRODUCTID = "ProdId";
        protected string X_APPLICATIONID = "AppId";
        protected string X_IPADDRESS = "IpAddr";
        protected string X_MACHINEID = "MachId";
        protected string X_LICENSEKEY = "LicKey";
        protected string X_MACADDRESS = "MacAddr";
        protected string X_JSONSTATUS = "JSONStatus";
        protected string X_PROFILE = "Profile";
        protected string X_ERRORMESSAGE = "Errmsg";
        protected string X_MESSAGE = "Message";
        protected string X_PORT = "Port";
        protected string X_BYTES = "Bytes";
        protected string X_PK = "PK";
        protected string X_TAG1 = "Tag1";
        protected string X_TAG2 = "Tag2";
        protected string X_TAG3 = "Tag3";
        protected string X_TAG4 = "Tag4";
        protected string X_TAG5 = "Tag5";
        protected string X_ISGUEST = "IsGuest";
        protected string X_DESC = "Desc";
        protected string X_PACSUSERPROFILEPK = "PupPk";
        protected string X_USERPK = "UserPK";
        protected string X_STATECHANGEID = "StChngId";
        protected string X_ISCLOUDBASED = "IsCloudBased";

        protected string X_CALLEEFQN = "calleeFQN";
        protected string X_CALLEETCPPORT = "CalleeTCPPort";
        protected string X_CALLEEUDPPORT = "CalleeUDPPort";


        
            protected string X_CONNECTIONRES = "ConnectionRes";
        
            protected string X_CALLERUSERID = "CallerUserId";
        
            protected string X_CALLEEUSERID = "CalleeUserId";
        
            protected string X_FULLNAME = "FullName";
        
            protected string X_SHORTNAME = "ShortName";
        
            protected string X_IDENTIFIER = "Identifier";
        
            protected string X_NAMINGCON = "NamingCon";
        
            protected string X_COUNTRY = "Country";
        
            protected string X_PHONE = "Phone";
        
            protected string X_WEBSITE = "Website";
        
            protected string X_INSTPK = "InstPk";
        
            protected string X_GROUPPK = "GroupPk";
        
            protected string X_NAME = "Name";
        
            protected string X_NUMBER = "Number";
        
            protected string X_GENDER = "Gender";
        
            protected string X_BIRTHDATE = "BDate";
        
            protected string X_LOGGEDINUSERNAME = "LIUN";
        
            protected string X_REFERRINGPHYS = "RefPhys";
        
            protected string X_ISCALLER = "IsCaller";
        
            protected string X_CALLERID = "CallerId";
        
            protected string X_CALLEEID = "CalleeId";
        
            protected string X_TRANSACTIONID = "TransId";
        
            protected string X_ALTERCMD = "AlterCmd";
        
            protected string X_VERSION = "Version";
        
            protected string X_PATH = "Path";
        
            protected string X_ISCONNECTED = "IsConnected";
        
            protected string X_ISDISCONNECTED = "IsDisconnected";
        
            protected string X_ARGS = "Args";
        
            protected string X_CONFPARTICIPANT = "ConfPart";
        
            protected string X_LOCALUSERID = "LocalUserId";
        
            protected string X_SENDTOUSERID = "SendToUserId";
        
            protected string X_ISMANAGED = "IsManaged";
        
            protected string X_ISACPOWER = "IsACPower";
        
            protected string X_BATTERYLEVEL = "BattLevel";
        
            protected string X_ISDRAWERLOCKED = "IsDrawerLocked";
        
            protected string X_DRAWERLOCKED = "DrawerLocked";
        
            protected string X_SECONDS = "Seconds";
        
            protected string X_C2STATE = "C2State";
        
            protected string X_MAINCAMERA = "MainCam";
        
            protected string X_PIPCAMERA = "PipCam";
        
            protected string X_AVAILCAMERA = "AvailCam";
        
            protected string X_ACTIONCMD = "ActionCmd";
        
            protected string X_CSRCVR = "CSRcvr";
        
            protected string X_PATIENTNAME = "PatientName";
        
            protected string X_BPENABLED = "BPEnabled";
        
            protected string X_BPMANENTRY = "BPManEntry";
        
            protected string X_SYSTOLIC = "Systolic";
        
            protected string X_DIASTOLIC = "Diastolic";
        
            protected string X_TEMPENABLED = "TempEnabled";
        
            protected string X_TEMPMANENTRY = "TempManEntry";
        
            protected string X_TEMPERATURE = "Temperature";
        
            protected string X_ISCELSIUS = "IsCelsius";
        
            protected string X_PULSEENABLED = "PulseEnabled";
        
            protected string X_PULSEMANENTRY = "PulseManEntry";
        
            protected string X_PULSE = "Pulse";
        
            protected string X_SPO2ENABLED = "Spo2Enabled";
        
            protected string X_SPO2MANENTRY = "Spo2ManEntry";
        
            protected string X_SPO2 = "Spo2";
        
            protected string X_EQSETTING = "EqSetting";
        
            protected string X_CAMERANAME = "CameraName";
        
            protected string X_SERVERIP = "ServerIp";
        
            protected string X_SERVERPORT = "ServerPort";
        
            protected string X_CONNECTIONTYPE = "ConnectionType";
        
            protected string X_LIMITERVALUE = "LimiterValue";
        
            protected string X_ENABLEEQ = "EnableEq";
        
            protected string X_TYPE = "Type";
        
            protected string X_COMPORT = "ComPort";
        
            protected string X_BYPASSSTUN = "BypassSTUN";
        
            protected string X_VISIBILITYSTATE = "VisibilityState";
        
            protected string X_CASID = "CASID";
        
            protected string X_SERIAL = "Serial";
        
            protected string X_BATTERYCHARGE = "BatteryCharge";
        
            protected string X_BATTERYHEALTH = "BatteryHealth";
        
            protected string X_GUID = "Guid";
        
            protected string X_COUNT = "Count";

             //Message information
        protected DraneRenRemoteCmd CommandId;
        /// <summary>
        /// Endpoints are written into the header as Int16 at offsets 8 and 10, and both receive
        /// paths overwrite them from the decoded header.
        /// </summary>
        public ApplicationEndpoint SourceEndpoint;
        public ApplicationEndpoint DestinationEndpoint;
        public decimal SourceUserId;
        public decimal DestinationUserId;
        protected Int16 MessageCheckPattern;
        /// <summary>
        /// Set in this class only from a decoded header; it holds the total length including the
        /// header, and InitfromByteArrayEncapsulation uses it to size the payload copy.
        /// </summary>
        protected Int32 MessageLength;
        /// <summary>
        /// Not carried in the binary header. In this class it is set only through Init, and it
        /// becomes Fail whenever initialisation from bytes fails.
        /// </summary>
        protected DraneRenRemoteCmdResult StatusResultId;
        /// <summary>
        /// Written to header byte 12 as 1 or 0. It defaults to true, so a message framed without
        /// changing it is flagged as XML.
        /// </summary>
        protected bool IsXml = true;
        #region Abstract & Virtual Functions
        /// <summary>
        /// The framing helpers GetByteStream, XmlDocument2ByteArray and ByteArrayEncapsulation each
        /// return a complete header-plus-payload array of the kind this returns.
        /// </summary>
        public abstract byte[] GetTransportByteStream();
        #endregion


        public DraneRenRemoteCmd GetCommandId()
        {
            return CommandId;
        }

        /// <summary>
        /// Compares against the fixed pattern only; GetMessageHeader calls it before trusting any
        /// other header field.
        /// </summary>
        public bool IsCheckPatternValid(Int16 cp)
        {
            return cp == MSG_CHECK_PATTERN;
        }

        public Int32 GetMessageLength()
        {
            return MessageLength;
        }

        public DraneRenRemoteCmdResult GetStatusResult()
        {
            return StatusResultId;
        }

        /// <summary>
        /// Does nothing unless overridden.
        /// </summary>
        public virtual void SetTransactionID(string ID)
        {
        }

        /// <summary>
        /// The base returns false, meaning no JSON was parsed.
        /// </summary>
        public virtual bool InitFromJSON(string json)
        {
            return false;
        }

        /// <summary>
        /// Sets endpoints and status only. CommandId, MessageLength and IsXml keep their current
        /// values, which is why a failed InitfromXml can still hold the command id copied from the
        /// header.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint,
                         ApplicationEndpoint destinationEndpoint, 
                         DraneRenRemoteCmdResult statusResultId)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            StatusResultId = statusResultId;
        }

        /// <summary>
        /// Does nothing unless overridden, so the base ignores errorReport.
        /// </summary>
        public virtual void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, ErrorReportEnum errorReport)
        {
        }

        /// <summary>
        /// Reverses GetByteStream: it skips the 13-byte header without validating it, deserializes
        /// the TransportMessage from the rest, then deserializes that wrapper's Obj bytes as T. A
        /// msg shorter than 13 bytes gives a negative array size, and the allocation throws
        /// OverflowException.
        /// </summary>
        public virtual T GetObjectInstance(Byte[] msg)
        {
            byte[] transportMsg = new byte[msg.Length - MESSAGE_HEADER_DATA_BYTES];
            Buffer.BlockCopy(msg, MESSAGE_HEADER_DATA_BYTES, transportMsg, 0, transportMsg.Length);
            TransportMessage tpm = SerializeMessage<TransportMessage>.ByteArray2Object(transportMsg);

            return SerializeMessage<T>.ByteArray2Object(tpm.Obj);
        }

        /// <summary>
        /// Serializes t, wraps the bytes in a TransportMessage tagged with CommandId, serializes
        /// that wrapper and prepends the header. len counts the header, so a 100-byte wrapper gives
        /// a 113-byte array whose length field reads 113.
        /// </summary>
        protected byte[] GetByteStream(T t)
        {
            byte[] deserInnerMsg = SerializeMessage<T>.Object2ByteArray(t);
            TransportMessage tpm = new TransportMessage();
            tpm.Init(CommandId, deserInnerMsg);
            byte[] tmpByteArray = SerializeMessage<TransportMessage>.Object2ByteArray(tpm);
            int len = tmpByteArray.Length + MESSAGE_HEADER_DATA_BYTES;

            byte[] tmpByteArray2 = new Byte[len];
            // The header goes into the zero-filled buffer first, and BlockCopy then fills bytes 13
            // onward, so the two regions never overlap.
            AddMessageHeader(ref tmpByteArray2, len);
            Buffer.BlockCopy(tmpByteArray, 0, tmpByteArray2, MESSAGE_HEADER_DATA_BYTES, tmpByteArray.Length);
            return tmpByteArray2;
        }

        /// <summary>
        /// Returns the text of the first direct child element named tag, or null if there is none.
        /// Deeper descendants are not searched, Value joins all text inside the element, and an
        /// empty element yields an empty string rather than null.
        /// </summary>
        protected string GetXmlValueString(XElement abstracts, string tag)
        {
            string ret_val = null;
            IEnumerable<string> query =
                from el in
                    abstracts.Elements(tag)
                select el.Value;

            List<String> results = query.ToList<string>();

            if (results.Count > 0)
                ret_val = results[0];

            return ret_val;

        }

        /// <summary>
        /// A missing element, empty text, or text Convert.ToInt32 cannot parse (for example "abc",
        /// or "3000000000", which overflows) all give 0. A real zero and an absent value therefore
        /// look the same to callers.
        /// </summary>
        protected Int32 GetXmlValueInt(XElement abstracts, string tag)
        {
            Int32 ret_val = 0;
            string s = GetXmlValueString(abstracts, tag);
            if (s != null)
            {
                try
                {
                    ret_val = Convert.ToInt32(s);
                }
                catch (Exception e)
                {
                    ret_val = 0;
                }
            }
            return ret_val;
        }

        /// <summary>
        /// Same fallback as GetXmlValueInt. Convert.ToDecimal parses with the current culture, as
        /// decimal.ToString does when AddXmlElementLevel2 writes, so a value written under one
        /// culture's decimal separator may not read back under another.
        /// </summary>
        protected decimal GetXmlValueDecimal(XElement abstracts, string tag)
        {
            decimal ret_val = 0;
            string s = GetXmlValueString(abstracts, tag);
            if (s != null)
            {
                try
                {
                    ret_val = Convert.ToDecimal(s);
                }
                catch (Exception e)
                {
                    ret_val = 0;
                }
            }
            return ret_val;
        }


        /// <summary>
        /// Convert.ToBoolean accepts only "True" or "False" in any letter case; "1", "yes" or an
        /// empty element give false. The bool overload of AddXmlElementLevel2 writes "True" or
        /// "False", so the values it produces round-trip.
        /// </summary>
        protected bool GetXmlValueBool(XElement abstracts, string tag)
        {
            bool ret_val = false;
            string s = GetXmlValueString(abstracts, tag);
            if (s != null)
            {
                try
                {
                    ret_val = Convert.ToBoolean(s);
                }
                catch (Exception e)
                {
                    ret_val = false;
                }
            }
            return ret_val;
        }

        /// <summary>
        /// Parses any format the Guid(string) constructor accepts; missing or unparsable text gives
        /// Guid.Empty.
        /// </summary>
        protected Guid GetXmlValueGuid(XElement abstracts, string tag)
        {
            Guid ret_val = Guid.Empty;
            string s = GetXmlValueString(abstracts, tag);
            if (s != null)
            {
                try
                {
                    ret_val = new Guid(s);
                }
                catch (Exception e)
                {
                    ret_val = Guid.Empty;
                }
            }
            return ret_val;

        }

        /// <summary>
        /// Same pattern for 64-bit values: missing, empty or unparsable text gives 0.
        /// </summary>
        protected Int64 GetXmlValueLong(XElement abstracts, string tag)
        {
            Int64 ret_val = 0;
            string s = GetXmlValueString(abstracts, tag);
            if (s != null)
            {
                try
                {
                    ret_val = Convert.ToInt64(s);
                }
                catch (Exception e)
                {
                    ret_val = 0;
                }
            }
            return ret_val;
        }

        /// <summary>
        /// Replaces both ref arguments. doc becomes a new document with an XML declaration, and
        /// commandNode becomes its root Command element, to which AddXmlElementLevel2 then appends
        /// children; whatever the caller held in either variable before is not reused.
        /// </summary>
        protected void CreateInitialXml(ref XmlDocument doc, ref XmlNode commandNode)
        {
            doc = new XmlDocument();
            XmlNode docNode = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(docNode);
            commandNode = doc.CreateElement(X_COMMAND);
            doc.AppendChild(commandNode);
        }

        /// <summary>
        /// Appends &lt;tag&gt;value&lt;/tag&gt; as a direct child of commandNode, and neither ref
        /// argument is reassigned. The text node escapes markup characters when serialized; for
        /// example, tag "Port" with value "5060" yields &lt;Port&gt;5060&lt;/Port&gt; under
        /// Command.
        /// </summary>
        protected void AddXmlElementLevel2(ref XmlDocument doc, ref XmlNode commandNode,
                                     string tag, string value)
        {
            XmlNode elementNode = doc.CreateElement(tag);
            elementNode.AppendChild(doc.CreateTextNode(value));
            commandNode.AppendChild(elementNode);
        }

        /// <summary>
        /// These typed overloads format with ToString, which uses the current culture for Int32,
        /// Int64 and decimal and writes "True" or "False" for bool. The matching GetXmlValue
        /// readers parse the same way.
        /// </summary>
        protected void AddXmlElementLevel2(ref XmlDocument doc, ref XmlNode commandNode,
                                     string tag, bool value)
        {
            AddXmlElementLevel2(ref doc, ref commandNode, tag, value.ToString());
        }

        protected void AddXmlElementLevel2(ref XmlDocument doc, ref XmlNode commandNode,
                                     string tag, Int32 value)
        {
            AddXmlElementLevel2(ref doc, ref commandNode, tag, value.ToString());
        }

        protected void AddXmlElementLevel2(ref XmlDocument doc, ref XmlNode commandNode,
                                     string tag, decimal value)
        {
            AddXmlElementLevel2(ref doc, ref commandNode, tag, value.ToString());
        }

        protected void AddXmlElementLevel2(ref XmlDocument doc, ref XmlNode commandNode,
                                     string tag, Int64 value)
        {
            AddXmlElementLevel2(ref doc, ref commandNode, tag, value.ToString());
        }

        #region xml functions

        /// <summary>
        /// Returns null unless overridden; the base has no XML form.
        /// </summary>
        public virtual byte[] GetXml()
        {
            return null;
        }

        /// <summary>
        /// Returns null unless overridden.
        /// </summary>
        public virtual byte[] GetByteArrayEncapsulation()
        {
            return null;
        }
        
        /// <summary>
        /// Hook called by InitfromXml with the parsed root element after the header fields are
        /// copied. The base resets to unknown endpoints with a Fail status, so a type that does not
        /// override it never reads as a success.
        /// </summary>
        protected virtual void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
        }

        /// <summary>
        /// Hook called by InitfromByteArrayEncapsulation with the payload bytes only, header
        /// stripped; the base marks the message failed in the same way.
        /// </summary>
        protected virtual void InitfromByteArrayEncapsulationInternal(byte[] bArray, DraneRenRemoteCmd cmd)
        {
            Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
        }

        /// <summary>
        /// Expects byData to be the whole received buffer and mhd its decoded header, for example
        /// from GetMessageHeader. It needs more than 13 bytes, so an empty payload fails, and it
        /// needs the header's XML flag, without which ConvertByteArray2Xml returns false.
        /// Exceptions, including those thrown by an overriding InitfromXmlInternal, are swallowed
        /// and turned into the failure reset.
        /// </summary>
        public void InitfromXml(byte[] byData, MessageHeaderData mhd)
        {
            bool failed = false;
            try
            {
                XElement abstracts = null;

                // The && chain stops at the first false, so ConvertByteArray2Xml runs only on a
                // non-null buffer that has a payload and a non-null header.
                if (byData != null && byData.Length > MESSAGE_HEADER_DATA_BYTES && mhd != null && ConvertByteArray2Xml(byData, ref abstracts, mhd))
                {
                    // Header fields are copied before the hook runs so the override can read
                    // CommandId and the endpoints; StatusResultId is left for the override to set.
                    MessageLength = mhd.MessageLength;
                    CommandId = mhd.CommandId;
                    SourceEndpoint = mhd.SourceEndpoint;
                    DestinationEndpoint = mhd.DestinationEndpoint;
                    IsXml = mhd.IsXml;

                    InitfromXmlInternal(abstracts, mhd.CommandId);
                }
                else
                {
                    failed = true;
                }
            }
            catch
            {
                failed = true;
            }
            // On failure only endpoints and status are reset. If the failure came after the copy
            // above, CommandId, MessageLength and IsXml keep the header's values.
            if (failed)
            {
                //empty message
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }

        /// <summary>
        /// Same flow as InitfromXml for byte payloads, but it does not look at the XML flag, and it
        /// sizes the payload from mhd.MessageLength rather than byData.Length.
        /// </summary>
        public void InitfromByteArrayEncapsulation(byte[] byData, MessageHeaderData mhd)
        {
            bool failed = false;
            try
            {
                if (byData != null && byData.Length > MESSAGE_HEADER_DATA_BYTES && mhd != null)
                {
                    MessageLength = mhd.MessageLength;
                    CommandId = mhd.CommandId;
                    SourceEndpoint = mhd.SourceEndpoint;
                    DestinationEndpoint = mhd.DestinationEndpoint;
                    IsXml = mhd.IsXml;

                    // Example: a MessageLength of 45 gives a 32-byte payload copied from offset
                    // 13. A MessageLength below 13 makes the size negative and throws, and one
                    // larger than byData makes BlockCopy throw; both land in the catch and the
                    // failure reset.
                    byte[] bInner = new byte[MessageLength - MESSAGE_HEADER_DATA_BYTES];
                    Buffer.BlockCopy(byData, MESSAGE_HEADER_DATA_BYTES, bInner, 0, bInner.Length);

                    InitfromByteArrayEncapsulationInternal(bInner, mhd.CommandId);
                }
                else
                {
                    failed = true;
                }
            }
            catch
            {
                failed = true;
            }
            if (failed)
            {
                //empty message
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }

        /// <summary>
        /// Writes the command's numeric value in decimal, so the text depends on the enum's values
        /// rather than on its member names.
        /// </summary>
        protected string CommandId2Str()
        {
            return ((Int32)CommandId).ToString();
        }

        /// <summary>
        /// Same numeric form for the status result.
        /// </summary>
        protected string StatusResultId2Str()
        {
            return ((Int32)StatusResultId).ToString();
        }

        /// <summary>
        /// XmlDocument2ByteArray encodes the text returned here to UTF-8 after this call.
        /// </summary>
        protected string XmlDocument2String(XmlDocument doc)
        {
            StringWriter stringWriter = new StringWriter();

            XmlTextWriter xmlTextWriter = new XmlTextWriter(stringWriter);
            doc.WriteTo(xmlTextWriter);
            return stringWriter.ToString();
        }

        /// <summary>
        /// Encoding.UTF8.GetBytes emits no byte order mark, so the payload holds only the text that
        /// the UTF-8 decoder in ByteArray2String reads back.
        /// </summary>
        protected byte[] String2ByteArray(string s)
        {
            return System.Text.Encoding.UTF8.GetBytes(s);
        }
        #endregion

        #region XML operations
        /// <summary>
        /// Writes all six header fields into the first 13 bytes of bArr, low byte first, and throws
        /// through the Insert helpers if bArr is shorter. msgLen is stored as given, so callers
        /// pass the total including the header. CommandId and the endpoints are narrowed to Int16.
        /// Example: msgLen 113 writes 0x71, 0, 0, 0 at offsets 2 to 5.
        /// </summary>
        private void AddMessageHeader(ref byte[] bArr, int msgLen)
        {
            InsertInt16InByteArr(bArr, MSG_CHECK_PATTERN, MSG_CHECK_PATTERN_OFFSET);
            InsertIntInByteArr(bArr, msgLen, MSG_LENGTH_OFFSET);
            InsertInt16InByteArr(bArr, (Int16)CommandId, MSG_COMMAND_ID_OFFSET);
            InsertInt16InByteArr(bArr, (Int16)SourceEndpoint, MSG_SOURCE_ENDPOINT_OFFSET);
            InsertInt16InByteArr(bArr, (Int16)DestinationEndpoint, MSG_DESTINATION_ENDPOINT_OFFSET);
            // Convert.ToByte maps true to 1 and false to 0.
            InsertByteInByteArr(bArr, Convert.ToByte(IsXml), MSG_IS_XML_OFFSET);
        }

        /// <summary>
        /// Returns null unless bArr is at least 13 bytes, starts with the check pattern, and is
        /// exactly as long as its length field states, so a partial or concatenated buffer gets
        /// null rather than being split. The enum casts do not check that values are defined
        /// members, and any exception also yields null.
        /// </summary>
        public MessageHeaderData GetMessageHeader(byte[] bArr)
        {
            MessageHeaderData mhd = null;
            if (bArr != null && bArr.Length >= MESSAGE_HEADER_DATA_BYTES)
            {
                try
                {
                    Int16 checkPattern = GetInt16FromByteArr(bArr, MSG_CHECK_PATTERN_OFFSET);
                    if (IsCheckPatternValid(checkPattern))
                    {
                        Int32 msgLen = GetIntFromByteArr(bArr, MSG_LENGTH_OFFSET);
                        // Exact match only: a 120-byte buffer whose header says 113 returns null.
                        if (bArr.Length == msgLen)
                        {
                            DraneRenRemoteCmd cmdId = (DraneRenRemoteCmd)GetInt16FromByteArr(bArr, MSG_COMMAND_ID_OFFSET);
                            ApplicationEndpoint sourceEndpoint = (ApplicationEndpoint)GetInt16FromByteArr(bArr, MSG_SOURCE_ENDPOINT_OFFSET);
                            ApplicationEndpoint destinationEndpoint = (ApplicationEndpoint)GetInt16FromByteArr(bArr, MSG_DESTINATION_ENDPOINT_OFFSET);
                            // Any nonzero flag byte reads as true.
                            bool isXml = Convert.ToBoolean(GetByteFromByteArr(bArr, MSG_IS_XML_OFFSET));

                            mhd = new MessageHeaderData(checkPattern, msgLen, cmdId, sourceEndpoint, destinationEndpoint, isXml);
                        }
                    }
                }
                catch
                {
                    mhd = null;
                }
            }
            return mhd;
        }

        /// <summary>
        /// Frames a document as header plus UTF-8 text. The length field is the UTF-8 byte count
        /// plus 13, not the character count, so non-ASCII text is sized correctly; for example, a
        /// 100-byte encoding gives a 113-byte array.
        /// </summary>
        protected byte[] XmlDocument2ByteArray(XmlDocument doc)
        {
            string s2 = XmlDocument2String(doc);
            int msgLen = System.Text.Encoding.UTF8.GetByteCount(s2) + MESSAGE_HEADER_DATA_BYTES;

            byte[] tmpByteArray = String2ByteArray(s2);

            byte[] tmpByteArray2 = new Byte[msgLen];
            AddMessageHeader(ref tmpByteArray2, msgLen);
            Buffer.BlockCopy(tmpByteArray, 0, tmpByteArray2, MESSAGE_HEADER_DATA_BYTES, tmpByteArray.Length);
            return tmpByteArray2;
        }

        
        /// <summary>
        /// Frames arbitrary bytes the same way as XmlDocument2ByteArray. The flag byte still comes
        /// from the IsXml field, which defaults to true, so it is not cleared automatically for raw
        /// payloads; a null innerMsg throws on its Length.
        /// </summary>
        protected byte[] ByteArrayEncapsulation(byte[] innerMsg)
        {
            int msgLen = innerMsg.Length + MESSAGE_HEADER_DATA_BYTES;
            byte[] byData = new Byte[msgLen];
            AddMessageHeader(ref byData, msgLen);
            Buffer.BlockCopy(innerMsg, 0, byData, MESSAGE_HEADER_DATA_BYTES, innerMsg.Length);
            return byData;
        }

        /// <summary>
        /// Builds a header alone for a payload of msgLength bytes that the caller sends separately.
        /// The length field stores msgLength + 13, so 200 gives 213.
        /// </summary>
        protected byte[] GenerateMessageHeader(Int32 msgLength)
        {
            byte[] byMessageHeaderData = new Byte[MESSAGE_HEADER_DATA_BYTES];
            AddMessageHeader(ref byMessageHeaderData, msgLength + MESSAGE_HEADER_DATA_BYTES);
            return byMessageHeaderData;
        }

        /// <summary>
        /// Decodes everything after the 13-byte header as UTF-8. The char buffer has one slot per
        /// payload byte, which is enough because UTF-8 never produces more chars than bytes, and
        /// charCount trims the unused tail. Fewer than 13 bytes makes the size negative and throws.
        /// </summary>
        protected string ByteArray2String(byte[] byData)
        {
            char[] chars = new char[byData.Length - MESSAGE_HEADER_DATA_BYTES];

            System.Text.Decoder decoder = System.Text.Encoding.UTF8.GetDecoder();
            int charCount = decoder.GetChars(byData, MESSAGE_HEADER_DATA_BYTES, chars.Length, chars, 0);
            return new String(chars, 0, charCount);
        }

        /// <summary>
        /// Parses the payload into abstracts only when the header flags XML; otherwise it returns
        /// false and leaves abstracts untouched. The result is the document's root element (Command
        /// for documents built by CreateInitialXml), so GetXmlValue lookups search its children.
        /// Parse errors return false and set abstracts to null.
        /// </summary>
        public bool ConvertByteArray2Xml(byte[] byData, ref XElement abstracts, MessageHeaderData mhd)
        {

            bool retVal = false;
            try
            {
                if (mhd != null && mhd.IsXml)
                {
                    string strData = ByteArray2String(byData);
                    abstracts = XElement.Parse(strData);
                    retVal = true;

                }
            }
            catch
            {
                retVal = false;
                abstracts = null;
            }

            return retVal;
        }

        /// <summary>
        /// The Insert and Get helpers share one pattern. A length check throws
        /// IndexOutOfRangeException when bArr is null or the field would run past its end, then a
        /// catch rethrows any failed access as AccessViolationException. A negative offset passes
        /// the check (for example, offset -1 on a 13-byte array), fails only at the access, and so
        /// surfaces as AccessViolationException.
        /// </summary>
        public void InsertByteInByteArr(byte[] bArr, byte value, Int32 arrOffset)
        {
            if (bArr == null || bArr.Length < (arrOffset + 1))
            {
                throw new IndexOutOfRangeException("Byte array range exceeded");
            }

            try
            {
                bArr[arrOffset] = value;
            }
            catch
            {
                throw new AccessViolationException("Invalid access to byte array");
            }
        }

        /// <summary>
        /// Stores the low byte at arrOffset and the high byte after it; the check pattern 0x7CAB
        /// becomes 0xAB, 0x7C at offsets 0 and 1. Negative values work because the masks keep only
        /// the wanted bits, so -1 writes 0xFF, 0xFF.
        /// </summary>
        public void InsertInt16InByteArr(byte[] bArr, Int16 value, Int32 arrOffset)
        {
            if (bArr == null || bArr.Length < (arrOffset + 2))
            {
                throw new IndexOutOfRangeException("Byte array range exceeded");
            }

            try
            {
                bArr[arrOffset] = (byte)((value) & 0x00FF);
                bArr[arrOffset + 1] = (byte)((value & 0xFF00) >> 8);
            }
            catch
            {
                throw new AccessViolationException("Invalid access to byte array");
            }
        }

        /// <summary>
        /// Same low-byte-first layout over four bytes. 0xFF000000 is a uint literal, so the and is
        /// done in long, and a negative value still yields its top byte; -1 writes four 0xFF bytes.
        /// </summary>
        public void InsertIntInByteArr(byte[] bArr, Int32 value, Int32 arrOffset)
        {
            if (bArr == null || bArr.Length < (arrOffset + 4))
            {
                throw new IndexOutOfRangeException("Byte array range exceeded");
            }

            try
            {
                bArr[arrOffset] = (byte)((value) & 0x000000FF);
                bArr[arrOffset + 1] = (byte)((value & 0x0000FF00) >> 8);
                bArr[arrOffset + 2] = (byte)((value & 0x00FF0000) >> 16);
                bArr[arrOffset + 3] = (byte)((value & 0xFF000000) >> 24);
            }
            catch
            {
                throw new AccessViolationException("Invalid access to byte array");
            }
        }

        /// <summary>
        /// Unlike the Int16 and Int32 writers, this copies BitConverter's bytes, so their order
        /// follows the machine's endianness. The catch also turns the FormatException thrown inside
        /// the try into AccessViolationException.
        /// </summary>
        public void InsertInt64InByteArr(byte[] bArr, Int64 value, Int32 arrOffset)
        {
            if (bArr == null || bArr.Length < (arrOffset + 8))
            {
                throw new IndexOutOfRangeException("Byte array range exceeded");
            }

            try
            {
                byte[] temp = BitConverter.GetBytes(value);
                if (temp != null && temp.Length == 8)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        bArr[arrOffset + i] = temp[i];
                    }
                }
                else
                {
                    throw new FormatException("Invalid Int64 value");
                }
            }
            catch
            {
                throw new AccessViolationException("Invalid access to byte array");
            }
        }

        /// <summary>
        /// Stores the four Int32 words from Decimal.GetBits at +0, +4, +8 and +12, 16 bytes in all:
        /// the low, middle and high words of the 96-bit integer, then the flags word holding scale
        /// and sign. GetDecimalFromByteArr reads them back in the same order; 1.5m, for example, is
        /// stored as the integer 15 with scale 1.
        /// </summary>
        public void InsertDecimalInByteArr(byte[] bArr, decimal value, Int32 arrOffset)
        {
            if (bArr == null || bArr.Length < (arrOffset + 16))
            {
                throw new IndexOutOfRangeException("Byte array range exceeded");
            }

            try
            {
                int[] temp = Decimal.GetBits(value);
                if (temp != null && temp.Length == 4)
                {
                    InsertIntInByteArr(bArr, temp[0], arrOffset);
                    InsertIntInByteArr(bArr, temp[1], arrOffset + 4);
                    InsertIntInByteArr(bArr, temp[2], arrOffset + 8);
                    InsertIntInByteArr(bArr, temp[3], arrOffset + 12);
                }
                else
                {
                    throw new FormatException("Invalid decimal value");
                }
            }
            catch
            {
                throw new AccessViolationException("Invalid access to byte array");
            }
        }

        /// <summary>
        /// Returns the single byte at arrOffset under the shared range check.
        /// </summary>
        public byte GetByteFromByteArr(byte[] bArr, Int32 arrOffset)
        {
            byte retVal = 0;
            if (bArr == null || bArr.Length < (arrOffset + 1))
            {
                throw new IndexOutOfRangeException("Byte array range exceeded");
            }

            try
            {
                retVal = bArr[arrOffset];
            }
            catch
            {
                throw new AccessViolationException("Invalid access to byte array");
            }
            return retVal;
        }

        /// <summary>
        /// BitConverter reads in the machine's byte order, which matches the low-byte-first order
        /// of InsertInt16InByteArr on little-endian machines.
        /// </summary>
        public Int16 GetInt16FromByteArr(byte[] bArr, Int32 arrOffset)
        {
            Int16 retVal = 0;
            if (bArr == null || bArr.Length < (arrOffset + 2))
            {
                throw new IndexOutOfRangeException("Byte array range exceeded");
            }

            try
            {
                retVal = BitConverter.ToInt16(bArr, arrOffset);
            }
            catch
            {
                throw new AccessViolationException("Invalid access to byte array");
            }

            return retVal;
        }

          /// <summary>
          /// Same reading rule as GetInt16FromByteArr over four bytes; GetMessageHeader uses it for
          /// the length field at offset 2.
          /// </summary>
          public int GetIntFromByteArr(byte[] bArr, Int32 arrOffset)
        {
            Int32 retVal = 0;
            if (bArr == null || bArr.Length < (arrOffset + 4))
            {
                throw new IndexOutOfRangeException("Byte array range exceeded");
            }

            try
            {
                retVal = BitConverter.ToInt32(bArr, arrOffset);
            }
            catch
            {
                throw new AccessViolationException("Invalid access to byte array");
            }

            return retVal;
        }

        /// <summary>
        /// Reads eight bytes with BitConverter, the inverse of InsertInt64InByteArr on the same
        /// machine.
        /// </summary>
        public Int64 GetInt64FromByteArr(byte[] bArr, Int32 arrOffset)
        {
            Int64 retVal = 0;
            if (bArr == null || bArr.Length < (arrOffset + 8))
            {
                throw new IndexOutOfRangeException("Byte array range exceeded");
            }

            try
            {
                retVal = BitConverter.ToInt64(bArr, arrOffset);
            }
            catch
            {
                throw new AccessViolationException("Invalid access to byte array");
            }

            return retVal;
        }

        /// <summary>
        /// Rebuilds a decimal from the four words written by InsertDecimalInByteArr. If the flags
        /// word holds an invalid scale or stray bits, the Decimal constructor throws and the catch
        /// turns that into AccessViolationException.
        /// </summary>
        public decimal GetDecimalFromByteArr(byte[] bArr, Int32 arrOffset)
        {
            decimal retVal = 0;
            if (bArr == null || bArr.Length < (arrOffset + 16))
            {
                throw new IndexOutOfRangeException("Byte array range exceeded");
            }

            try
            {
                Int32 p0 = BitConverter.ToInt32(bArr, arrOffset);
                Int32 p1 = BitConverter.ToInt32(bArr, arrOffset + 4);
                Int32 p2 = BitConverter.ToInt32(bArr, arrOffset + 8);
                Int32 p3 = BitConverter.ToInt32(bArr, arrOffset + 12);
                retVal = new Decimal(new int[] { p0, p1, p2, p3});
            }
            catch
            {
                throw new AccessViolationException("Invalid access to byte array");
            }

            return retVal;
        }

        /// <summary>
        /// Null, empty or whitespace-only text gives 0 without attempting a parse. Otherwise
        /// Convert.ToDecimal parses with the current culture, and any failure also gives 0.
        /// </summary>
        protected decimal String2Decimal(string sval)
        {
            decimal d = 0;
            if (sval != null && sval.Trim() != "")
            {
                try
                {
                    d = Convert.ToDecimal(sval);
                }
                catch (Exception e)
                {
                    d = 0;
                }
            }
            return d;
        }

        #endregion  //XML operations

        /// <summary>
        /// Turns null into an empty string and returns anything else unchanged.
        /// </summary>
        protected string InsureNotNull(string s)
        {
            string retStr = "";
            if (s != null)
            {
                retStr = s;
            }
            return retStr;
        }

        // escapes a value for a JSON string: quotes, backslashes and control characters
        protected static string JsonEscape(string value)
        {
            // Null becomes an empty string rather than an exception, so optional values can be
            // embedded directly.
            if (value == null)
            {
                return "";
            }
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                // Example: a"b\c becomes a\"b\\c.
                if (c == '"' || c == '\\')
                {
                    sb.Append('\\').Append(c);
                }
                else if (c < ' ')
                {
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        // a JSON reply's fields end at a quote-comma boundary, not at every comma:
        // mark those boundaries with '\n' so that a value holding a comma stays whole
        protected static string MarkFieldBoundaries(string json)
        {
            // Order matters: replacing quote-comma first drops a string value's closing quote,
            // then comma-quote before the next key becomes a newline plus quote. Example:
            // {"a":"x,y","b":5,"c":"z"} becomes the three lines {"a":"x,y and "b":5 and "c":"z"},
            // so the comma inside x,y stays in its field.
            json = json.Replace("\",", "\n");
            return json.Replace(",\"", "\n\"");
        }
    }
}
