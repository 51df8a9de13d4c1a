/*
 * Carries one institution's attributes (key, names, identifier, naming convention, address, phone,
 * website and a binary logo) as a response message, and converts it to and from the shared XML
 * message format. A sender fills the fields through the long Init overload, then calls GetXml or
 * GetTransportByteStream. On receipt, InitfromXmlInternal takes the command element and the
 * decoded command id and copies each child value back into the matching field. The logo travels as
 * a Base64 string in X_BYTES, and every other field is its own level-two element under the command
 * node.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    [Serializable]
    public class GetInstAttrResp : BaseMessage<GetInstAttrResp>
    {

#region Internal Properties -----------------------------------------------------------------------------------------


        /// <summary>
        /// Institution key; the constructor sets -1 rather than 0, so a fresh instance carries -1
        /// until Init or InitfromXmlInternal assigns a real key.
        /// </summary>
        public Decimal InstPk;
        public String FullName;
        public String ShortName;
        public String Identifier;
        public String NamingConvention;
        /// <summary>
        /// Raw logo bytes, null when there is no logo; GetXml sends them Base64-encoded and
        /// InitfromXmlInternal decodes them, turning an empty or missing X_BYTES value back into
        /// null.
        /// </summary>
        public Byte[] Logo;
        public String Street1;
        public String Street2;
        public String Country;
        public String City;
        public String StateProv;
        public String Zip;
        public String Phone;
        public String Website;

        #endregion

        #region Default Constructor  -------------------------------------------------------------------------------------

        /// <summary>
        /// Sets this response's command id and Unknown endpoints, and gives every text field an
        /// empty string so a fresh instance has no null text fields.
        /// </summary>
        public GetInstAttrResp()
        {
            CommandId = DraneRenRemoteCmd.GetInstAttrRespCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            InstPk = -1;
            FullName = "";
            ShortName = "";
            Identifier = "";
            NamingConvention = "";
            Logo = null;
            Street1 = "";
            Street2 = "";
            Country = "";
            City = "";
            StateProv = "";
            Zip = "";
            Phone = "";
            Website = "";
        }

        #endregion

        #region Init Methods  --------------------------------------------------------------------------------------------
        /// <summary>
        /// Fills every field at once, with StatusResultId taken from the caller, unlike the request
        /// messages that set NoStatus. The logo array reference is stored as given, so later
        /// changes the caller makes to that array show up in the next GetXml.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            DraneRenRemoteCmdResult statusResultId, Decimal instpk,
            String fullname, String shortname, String identifier, String namingCon,
            Byte[] logo, String street1, String street2, String country, String city,
            String stateprov, String zip, String phone, String website)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            StatusResultId = statusResultId;
            InstPk = instpk;
            FullName = fullname;
            ShortName = shortname;
            Identifier = identifier;
            NamingConvention = namingCon;
            Logo = logo;
            Street1 = street1;
            Street2 = street2;
            Country = country;
            City = city;
            StateProv = stateprov;
            Zip = zip;
            Phone = phone;
            Website = website;
        }

        #endregion

        #region Serialization Method - Tcp Communications -----------------------------------------------------------------
        /// <summary>
        /// Delegates to the base GetByteStream with this instance; this encoding path is separate
        /// from the XML built by GetXml.
        /// </summary>
        public override Byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }
        #endregion

        #region GetXml  --------------------------------------------------------------------------------------------------
        /// <summary>
        /// Builds the XML form and returns its bytes, or null if any step throws, so callers must
        /// check for null before sending.
        /// </summary>
        public override Byte[] GetXml()
        {
            Byte[] bytes = null;
            XmlDocument doc = null;
            XmlNode commandNode = null;
            try
            {
                CreateInitialXml(ref doc, ref commandNode);

                AddXmlElementLevel2(ref doc, ref commandNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref doc, ref commandNode, X_STATUS, StatusResultId2Str());
                AddXmlElementLevel2(ref doc, ref commandNode, X_PK, InstPk);
                AddXmlElementLevel2(ref doc, ref commandNode, X_FULLNAME, FullName);
                AddXmlElementLevel2(ref doc, ref commandNode, X_SHORTNAME, ShortName);
                AddXmlElementLevel2(ref doc, ref commandNode, X_IDENTIFIER, Identifier);
                AddXmlElementLevel2(ref doc, ref commandNode, X_NAMINGCON, NamingConvention);
                AddXmlElementLevel2(ref doc, ref commandNode, X_STREET1, Street1);
                AddXmlElementLevel2(ref doc, ref commandNode, X_STREET2, Street2);
                AddXmlElementLevel2(ref doc, ref commandNode, X_COUNTRY, Country);
                AddXmlElementLevel2(ref doc, ref commandNode, X_CITY, City);
                AddXmlElementLevel2(ref doc, ref commandNode, X_STATEPROV, StateProv);
                AddXmlElementLevel2(ref doc, ref commandNode, X_ZIP, Zip);
                AddXmlElementLevel2(ref doc, ref commandNode, X_PHONE, Phone);
                AddXmlElementLevel2(ref doc, ref commandNode, X_WEBSITE, Website);

                // Convert.ToBase64String throws on a null array, so a null Logo is caught here and
                // sent as an empty string; an empty array also encodes to an empty string, and
                // both arrive as a null Logo on the receiving side.
                String strLogo = "";
                try
                {
                    strLogo = Convert.ToBase64String(Logo);
                }
                catch
                {
                }
                AddXmlElementLevel2(ref doc, ref commandNode, X_BYTES, strLogo);

                bytes = XmlDocument2ByteArray(doc);
            }
            catch
            {
                bytes = null;
            }
            return bytes;
        }
        #endregion

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;
                // A command id other than this response's skips all field parsing and falls back
                // to the inherited three-argument Init with Fail status.
                if (CommandId == DraneRenRemoteCmd.GetInstAttrRespCmd)
                {
                    // The integer is cast straight to the result enum, so a value with no matching
                    // member is stored as it is.
                    int status = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)status;

                    InstPk = GetXmlValueDecimal(abstracts, X_PK);
                    FullName = GetXmlValueString(abstracts, X_FULLNAME);
                    ShortName = GetXmlValueString(abstracts, X_SHORTNAME);
                    Identifier=GetXmlValueString(abstracts, X_IDENTIFIER);
                    NamingConvention = GetXmlValueString(abstracts, X_NAMINGCON);
                    Street1 = GetXmlValueString(abstracts, X_STREET1);
                    Street2 = GetXmlValueString(abstracts, X_STREET2);
                    Country = GetXmlValueString(abstracts, X_COUNTRY);
                    City = GetXmlValueString(abstracts, X_CITY);
                    StateProv = GetXmlValueString(abstracts, X_STATEPROV);
                    Zip = GetXmlValueString(abstracts, X_ZIP);
                    Phone = GetXmlValueString(abstracts, X_PHONE);
                    Website = GetXmlValueString(abstracts, X_WEBSITE);
                    // The logo is read last, so a malformed Base64 string makes FromBase64String
                    // throw only after all text fields have been assigned; the catch below then
                    // applies Fail status.
                    String strByte = GetXmlValueString(abstracts, X_BYTES);
                    if (!String.IsNullOrEmpty(strByte))
                    {
                        byte[] byArr = Convert.FromBase64String(strByte);
                        Logo = byArr;
                    }
                    else
                    {
                        Logo = null;
                    }
                    
                }
                else
                {
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // Any exception from the value readers or the Base64 decode ends here and marks
                // the message Fail with Unknown endpoints.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
