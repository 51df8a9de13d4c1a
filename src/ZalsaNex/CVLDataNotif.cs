/*
 * Reports the state of a CVL session and renders it either as XML for transport or as a JSON
 * string. The state covers a numeric C2 state, the main camera, the PIP cameras, the available
 * cameras and the patient name. Init or the constructor fills the fields. GetXml writes the scalar
 * elements and two X_LIST containers, and InitfromXmlInternal reads them back. The two camera
 * lists are told apart only by position, with the PIP list first, so the writer and the reader
 * must keep that order. GetJson works from the same fields but writes the state by enum name
 * rather than by number.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

namespace ZalsaNex
{
    /// <summary>
    /// To notify client of the CVL information in the CVL session. This includes CVL state, defined as C2State, 
    /// the name of main camera, the name of PIP cameras, the name of available cameras and the name of patient 
    /// associated with the session. The list of available cameras are the cameras detected by CVL and may be 
    /// selected to be PIP cameras.
    /// </summary>
    [Serializable()]
    public class CVLDataNotif : BaseMessage<CVLDataNotif>
    {
        public C2StatesEnum _c2State;
        public String _mainCam;
        /// <summary>
        /// The constructor, Init and the parser all leave these lists non-null, yet the writers
        /// still check for null because the fields are public.
        /// </summary>
        public List<String> _pipCams;
        public List<String> _availCams;
        public String _patientName;

        public CVLDataNotif()
          : base()
        {
            CommandId = DraneRenRemoteCmd.CVLDataNotifCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            _c2State = C2StatesEnum.NOTRUNNING;
            _mainCam = "";
            _pipCams = new List<string>();
            _availCams = new List<string>();
            _patientName = "";
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, C2StatesEnum c2State, String mainCam, List<String> pipCams, List<String> availCams, String patientName = "")
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            _c2State = c2State;
            // Null names and lists become empty values; a non-null list is stored by reference, so
            // later changes the caller makes to it show up in this message.
            _mainCam = mainCam != null ? mainCam : "";
            _pipCams = pipCams != null ? pipCams : new List<string>();
            _availCams = availCams != null ? availCams : new List<string>();
            _patientName = patientName;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        private string C2StateEnum2Str(C2StatesEnum c2State)
        {
            int i = (int)c2State;
            return i.ToString();
        }


        private void AddPipCams(ref XmlDocument doc, ref XmlNode commandNode)
        {
            // The X_LIST container is appended even when there are no PIP cameras, so the XML
            // always holds two lists and the reader's check for exactly two still passes.
            XmlNode pipCamerasNode = doc.CreateElement(X_LIST);
            if (_pipCams != null && _pipCams.Count > 0)
            {
                foreach (String camera in _pipCams)
                {
                    XmlNode elementNode = doc.CreateElement(X_PIPCAMERA);
                    elementNode.AppendChild(doc.CreateTextNode(camera));
                    pipCamerasNode.AppendChild(elementNode);
                }
            }
            commandNode.AppendChild(pipCamerasNode);
        }

        private void GetPipCams(ref XElement listNode)
        {
            // The list is replaced rather than appended to, so parsing the same message twice does
            // not duplicate cameras; only X_PIPCAMERA children are taken, in document order.
            _pipCams = null;
            _pipCams = new List<string>();

            IEnumerable<XElement> listItemElements =
                from el in listNode.Elements(X_PIPCAMERA)
                select el;


            foreach (XElement listItemElement in listItemElements)
            {

                try
                {
                    String element = listItemElement.Value;
                    _pipCams.Add(element);
                }
                catch
                {
                }
            }
        }

        private void AddAvailCams(ref XmlDocument doc, ref XmlNode commandNode)
        {
            // Written after the PIP list by GetXml; being the second X_LIST is what lets the
            // reader tell it apart.
            XmlNode availCamerasNode = doc.CreateElement(X_LIST);
            if (_availCams != null && _availCams.Count > 0)
            {
                foreach (String camera in _availCams)
                {
                    XmlNode elementNode = doc.CreateElement(X_AVAILCAMERA);
                    elementNode.AppendChild(doc.CreateTextNode(camera));
                    availCamerasNode.AppendChild(elementNode);
                }
            }
            commandNode.AppendChild(availCamerasNode);
        }

        private void GetAvailCams(ref XElement listNode)
        {
            // Same reading as GetPipCams, but over the X_AVAILCAMERA children of the second list.
            _availCams = null;
            _availCams = new List<string>();

            IEnumerable<XElement> listItemElements =
                from el in listNode.Elements(X_AVAILCAMERA)
                select el;


            foreach (XElement listItemElement in listItemElements)
            {

                try
                {
                    String element = listItemElement.Value;
                    _availCams.Add(element);
                }
                catch
                {
                }
            }
        }

        /// <summary>     
        /// It converts XML byte array.
        /// </summary>
        /// <returns>byte[] to hold XML data.It contains:
        /// - a list of XML elements
        /// Return NULL if failed.
        /// </returns>

        public override byte[] GetXml()
        {
            byte[] data = null;
            XmlDocument doc = null;
            XmlNode commandNode = null;

            try
            {
                // The order of these calls fixes the element order; the PIP list must be appended
                // before the available list because InitfromXmlInternal picks the lists by index.
                CreateInitialXml(ref doc, ref commandNode);
                AddXmlElementLevel2(ref doc, ref commandNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref doc, ref commandNode, X_STATUS, StatusResultId2Str());
                AddXmlElementLevel2(ref doc, ref commandNode, X_C2STATE, C2StateEnum2Str(_c2State));
                AddXmlElementLevel2(ref doc, ref commandNode, X_MAINCAMERA, _mainCam);
                AddPipCams(ref doc, ref commandNode);
                AddAvailCams(ref doc, ref commandNode);
                AddXmlElementLevel2(ref doc, ref commandNode, X_PATIENTNAME, _patientName);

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
            // The state is written here by its enum name, while GetXml sends its integer value.
            str = "{\"C2State\":\"" + _c2State.ToString() + "\",";
            str = str + "\"MainCam\":\"" + JsonEscape(_mainCam) + "\",";

            // Each camera becomes an object with a name member, joined by commas; cameras A and B
            // give [{"name":"A"},{"name":"B"}], and an empty or null list gives [].
            str = str + "\"PIPCams\":[";
            if (_pipCams != null && _pipCams.Count > 0)
            {
                bool firstCam = true;
                foreach (String camera in _pipCams)
                {
                    if (!firstCam)
                    {
                        str = str + ",";
                    }
                    str = str + "{\"name\":\"" + JsonEscape(camera) + "\"}";
                    firstCam = false;
                }
            }
            else
            {
                str = str + "";
            }
            str = str + "],";
            str = str + "\"AvailCams\":[";
            if (_availCams != null && _availCams.Count > 0)
            {
                bool firstCam = true;
                foreach (String camera in _availCams)
                {
                    if (!firstCam)
                    {
                        str = str + ",";
                    }
                    str = str + "{\"name\":\"" + JsonEscape(camera) + "\"}";
                    firstCam = false;
                }
            }
            else
            {
                str = str + "";
            }
            str = str + "],";

            // The patient name is the last member, so no comma follows it before the closing
            // brace.
            str = str + "\"PatientName\":\"" + JsonEscape(_patientName) + "\"";
            str = str + "}";

            return str;

        }


        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;
                if (CommandId == DraneRenRemoteCmd.CVLDataNotifCmd)
                {
                    int intStatus = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)intStatus;
                    // A missing or unreadable state element falls back to NOTRUNNING without
                    // giving up the rest of the message.
                    try
                    {
                        _c2State = (C2StatesEnum)GetXmlValueInt(abstracts, X_C2STATE);
                    }
                    catch (Exception)
                    {
                        _c2State = C2StatesEnum.NOTRUNNING;
                    }
                    _mainCam = GetXmlValueString(abstracts, X_MAINCAMERA);

                    IEnumerable<XElement> listElements =
                        from el in abstracts.Elements(X_LIST)
                        select el;
                    XElement[] listNodes = listElements.ToArray();
                    // The lists are read only when exactly two X_LIST elements exist; with any
                    // other count both camera lists keep their earlier values, which are empty on
                    // a freshly constructed message.
                    if (listNodes != null && listNodes.Length == 2)
                    {
                        GetPipCams(ref listNodes[0]);
                        GetAvailCams(ref listNodes[1]);
                    }

                    _patientName = GetXmlValueString(abstracts, X_PATIENTNAME);
                }
                else
                {
                    // A wrong command id calls Init with unknown endpoints and the Fail result.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // Any other error, such as an unreadable status, leads to the same Init call.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
