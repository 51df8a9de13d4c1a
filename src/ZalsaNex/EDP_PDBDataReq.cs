/*
 * Sends a device status report from a client to the server as XML: case id, serial number, battery
 * charge and health, temperature, an AC power flag and a free-form misc value. Init fills every
 * field and resets the status to NoStatus. GetXml writes the command id, status and the seven
 * fields, with misc under the X_TAG1 element name, and InitfromXmlInternal reads them back under
 * the same names. Every value except the AC flag travels as a string, so battery figures and
 * temperature are neither parsed nor range-checked here. A foreign command id or read error falls
 * back to unknown endpoints and Fail.
 */
using System;
using System.Xml.Linq;
using System.Xml;

namespace ZalsaNex
{
    /// <summary>
    /// Who sends:      EDP PDB Client -> DraneRenServer 
    /// When sent:      Meant for EDP PDB Client to tell DraneRen to send this PDB header info
    ///                 to the DraneRen API for logging and possibly to EDP API for review.
    /// Expects Response: No, DraneRenServer should NOT send back to the client.
    /// </summary>
    [Serializable]
    public class EDP_PDBDataReq : BaseMessage<EDP_PDBDataReq>
    {
        /// <summary>
        /// Measurements are kept as strings exactly as supplied, so a temperature of "32.02"
        /// reaches the receiver as the same text, not as a number.
        /// </summary>
        public string casID;
        public string serialNumber;
        public string batteryCharge;
        public string batteryHealth;
        public string temperature;
        /// <summary>
        /// The only field that is not a string. It goes out through the bool form of
        /// AddXmlElementLevel2 and is read back with GetXmlValueBool.
        /// </summary>
        public bool isACpower;
        /// <summary>
        /// Serialized under the X_TAG1 element name rather than one of its own, so both sides must
        /// use X_TAG1 for it.
        /// </summary>
        public string misc;

        public EDP_PDBDataReq ()
        {
            CommandId = DraneRenRemoteCmd.EDP_PDBDataReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            casID = "";
            serialNumber = "";
            batteryCharge = "";
            batteryHealth = "";
            temperature = "";
            isACpower = false;
            misc = "";
        }

        /// <summary>
        /// Each parameter is copied to its field unchanged, and a null string is stored as null
        /// rather than replaced with the constructor's empty default.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint,
                         ApplicationEndpoint destinationEndpoint, 
                         string _casid,
                         string _serialNumber,
                         string _batteryCharge,
                         string _batteryHealth,
                         string _temperature,
                         bool _isACpower,
                         string _misc)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            casID = _casid;
            serialNumber = _serialNumber;
            batteryCharge = _batteryCharge;
            batteryHealth = _batteryHealth;
            temperature = _temperature;
            isACpower = _isACpower;
            misc = _misc;
            // The status is set last and always to NoStatus, because a report carries no result.
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        public override byte[] GetXml()
        {
            byte[] ans = null;
            XmlDocument mainDoc = null;
            XmlNode rootNode = null;
            // sample outgoing xml message used to send message data.
            /*
            <zalsanex>
                    <commandid>edp_pdbdatareq</commandid>
                    <status>nostatus</status>
                    <casid>1234</casid>
                    <serial>2323232</serial>
                    <batterycharge>30</batterycharge>
                    <batteryhealth>90</batteryHealth>
                    <temperature>32.02</temperature>
                    <isAcPower>true</isACPower>
                    <tag1>misc</tag1>             
             </zalsanex>

             */
            try
            {
                CreateInitialXml(ref mainDoc, ref rootNode);

                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_STATUS, StatusResultId2Str());
                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_CASID, casID);
                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_SERIAL, serialNumber);
                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_BATTERYCHARGE, batteryCharge);
                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_BATTERYHEALTH, batteryHealth);
                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_TEMPERATURE, temperature);
                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_ISACPOWER, isACpower);
                // misc is written under X_TAG1, the name InitfromXmlInternal reads it from.
                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_TAG1, misc);


                ans = XmlDocument2ByteArray(mainDoc);
            }
            catch
            {
                // Conversion errors return null rather than throwing, so the caller must check
                // before sending.
                ans = null;
            }
            return ans;
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // The received id is stored first and survives the fallback calls, which do not
                // set CommandId.
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.EDP_PDBDataReqCmd)
                {
                    int iStatusID = 0;
                    iStatusID = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)iStatusID;
                    casID = GetXmlValueString(abstracts, X_CASID);
                    serialNumber = GetXmlValueString(abstracts, X_SERIAL);
                    batteryCharge = GetXmlValueString(abstracts, X_BATTERYCHARGE);
                    batteryHealth = GetXmlValueString(abstracts, X_BATTERYHEALTH);
                    temperature = GetXmlValueString(abstracts, X_TEMPERATURE);
                    // The AC flag is read with the boolean reader that matches the bool written by
                    // GetXml.
                    isACpower = GetXmlValueBool(abstracts, X_ISACPOWER);
                    misc = GetXmlValueString(abstracts, X_TAG1);

                }
                else
                {
                    // A foreign command id skips all field reads. Only the status, set to Fail,
                    // and the unknown endpoints change here.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // A failure in any read takes the same fallback, and fields parsed before the
                // exception are not reassigned by this method.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
