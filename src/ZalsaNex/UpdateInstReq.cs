/*
 * Requests an update of one institution record: its key, its names, identifier and naming
 * convention, a logo image, its postal address, phone and website. Init sets all of these at once
 * and resets the status to NoStatus. GetXml writes each text field as its own element and the logo
 * as a base64 string, and InitfromXmlInternal reads the elements back and decodes the logo. A
 * failed write returns null, and a failed read or a foreign command leaves a Fail result.
 */
using System;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

using System.Xml;
using System.Xml.Schema;

namespace ZalsaNex
{
    [Serializable]
    public class UpdateInstReq : BaseMessage<UpdateInstReq>
    {
        /// <summary>
        /// The key starts at -1 on a fresh object; Logo starts as null, the same state a received
        /// message with an empty logo element ends in.
        /// </summary>
        public Decimal InstPk = -1;
        public String FullName = "";
        public String ShortName = "";
        public String Identifier = "";
        public String NamingConvention = "";
        public Byte[] Logo = null;
        public String Street1 = "";
        public String Street2 = "";
        public String Country = "";
        public String City = "";
        public String Stateprov = "";
        public String Zip = "";
        public String PhoneNumber = "";
        public String Website = "";

        public UpdateInstReq()
        {
            CommandId = DraneRenRemoteCmd.UpdateInstReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;

        }

        /// <summary>
        /// Replaces every field, including Logo, so passing null for the logo clears it.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, 
            ApplicationEndpoint destinationEndpoint,
            Decimal instPk,
            String fullName,
            String shortName,
            String identifier,
            String namingConvention,
            Byte[] logo,
            String street1,
            String street2,
            String country,
            String city,
            String stateprov,
            String zip,
            String phonenumber,
            String website)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
            InstPk = instPk;
            FullName = fullName;
            ShortName = shortName;
            Identifier = identifier;
            NamingConvention = namingConvention;
            // The array reference is kept as given, so later edits the caller makes to it change
            // what GetXml sends.
            Logo = logo;
            Street1 = street1;
            Street2 = street2;
            Country = country;
            City = city;
            Stateprov = stateprov;
            Zip = zip;
            PhoneNumber = phonenumber;
            Website = website;

        }

        public override Byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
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

                // Unlike UpdateGroupReq, the institution key goes under X_PK here, so the meaning
                // of that element depends on the message type.
                AddXmlElementLevel2(ref xmlDoc, ref commandNode, this.X_PK, InstPk);
                AddXmlElementLevel2(ref xmlDoc, ref commandNode, this.X_FULLNAME, FullName);
                AddXmlElementLevel2(ref xmlDoc, ref commandNode, this.X_SHORTNAME, ShortName);
                AddXmlElementLevel2(ref xmlDoc, ref commandNode, this.X_IDENTIFIER, Identifier);
                AddXmlElementLevel2(ref xmlDoc, ref commandNode, this.X_NAMINGCON, NamingConvention);
                AddXmlElementLevel2(ref xmlDoc, ref commandNode, this.X_STREET1, Street1);
                AddXmlElementLevel2(ref xmlDoc, ref commandNode, this.X_STREET2, Street2);
                AddXmlElementLevel2(ref xmlDoc, ref commandNode, this.X_COUNTRY, Country);
                AddXmlElementLevel2(ref xmlDoc, ref commandNode, this.X_CITY, City);
                AddXmlElementLevel2(ref xmlDoc, ref commandNode, this.X_STATEPROV, Stateprov);
                AddXmlElementLevel2(ref xmlDoc, ref commandNode, this.X_ZIP, Zip);
                AddXmlElementLevel2(ref xmlDoc, ref commandNode, this.X_PHONE, PhoneNumber);
                AddXmlElementLevel2(ref xmlDoc, ref commandNode, this.X_WEBSITE, Website);
                String strLogo = "";
                // A null Logo makes Convert.ToBase64String throw ArgumentNullException; the empty
                // catch keeps strLogo as "", so the rest of the message is still sent.
                try
                {
                    // Example: logo bytes 0x01 0x02 0x03 become "AQID". An empty array also
                    // becomes "", which the reader turns into a null Logo.
                    strLogo = Convert.ToBase64String(Logo);
                }
                catch
                {
                }
                //We cannot pass byte arrays in XML directly, so we convert them to a base64 string and back
                AddXmlElementLevel2(ref xmlDoc, ref commandNode, this.X_BYTES, strLogo);


                retByte = base.XmlDocument2ByteArray(xmlDoc);
            }
            catch { retByte = null; }

            return retByte;

        }

        protected override void InitfromXmlInternal(System.Xml.Linq.XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;
                if (CommandId == DraneRenRemoteCmd.UpdateInstReqCmd)
                {
                    Int32 resId = GetXmlValueInt(abstracts, this.X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)resId;

                    InstPk = GetXmlValueDecimal(abstracts, X_PK);
                    FullName = GetXmlValueString(abstracts, X_FULLNAME);
                    ShortName = GetXmlValueString(abstracts, X_SHORTNAME);
                    Identifier = GetXmlValueString(abstracts, X_IDENTIFIER);
                    NamingConvention = GetXmlValueString(abstracts, X_NAMINGCON);
                    Street1 = GetXmlValueString(abstracts, X_STREET1);
                    Street2 = GetXmlValueString(abstracts, X_STREET2);
                    Country = GetXmlValueString(abstracts, X_COUNTRY);
                    City = GetXmlValueString(abstracts, X_CITY);
                    Stateprov = GetXmlValueString(abstracts, X_STATEPROV);
                    Zip = GetXmlValueString(abstracts, X_ZIP);
                    PhoneNumber = GetXmlValueString(abstracts, X_PHONE);
                    Website = GetXmlValueString(abstracts, X_WEBSITE);
                    String byteString = GetXmlValueString(abstracts, X_BYTES);
                    // An empty or null string gives a null Logo, which matches the "" GetXml
                    // writes for a null logo. Text that is not valid base64 makes
                    // Convert.FromBase64String throw a FormatException, which the outer catch
                    // turns into Fail.
                    if (!String.IsNullOrEmpty(byteString))
                    {
                        //The logo travels as a base64 string, so we convert it back to bytes
                        Byte[] _logo = Convert.FromBase64String(byteString);
                        Logo = _logo;
                    }
                    else Logo = null;

                }
                else
                {
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // Fields read before the exception keep their new values, so the Fail status is
                // the only reliable sign that the message was not fully read.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }

    }

}
