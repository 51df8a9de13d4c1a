/*
 * Carries the reply that describes one group: the institution that owns it, the group's key, name
 * and description, and a postal address. A sender fills it through Init and turns it into XML
 * bytes with GetXml, which writes the command id and status first and then one child element per
 * field under the command node. InitfromXmlInternal reads the same tags back from a parsed
 * element. Neither direction throws: building returns null on error, and reading falls back to a
 * Fail status.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    [Serializable]
    public class GetGroupAttrResp : BaseMessage<GetGroupAttrResp>
    {
        /// <summary>
        /// Key and display name of the institution that owns the group; -1 in the constructor marks
        /// a key that has not been set.
        /// </summary>
        public Decimal InstPk;
        public String InstitutionName;

        public Decimal GroupPk;        
        public String GroupName;
        public String Description;

        /// <summary>
        /// Address fields travel as plain strings with no format checks on either side.
        /// </summary>
        public String Street1;
        public String Street2;
        public String Country;
        public String City;
        public String StateProv;
        public String Zip;

        /// <summary>
        /// Keys start at -1 and strings start empty, so a message sent before Init produces empty
        /// elements and negative keys rather than null text.
        /// </summary>
        public GetGroupAttrResp()
        {
            CommandId = DraneRenRemoteCmd.GetGroupAttrRespCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            InstPk = -1;
            InstitutionName = "";
            GroupPk = -1;
            GroupName = "";
            Description = "";
            Street1 = "";
            Street2 = "";
            Country = "";
            City = "";
            StateProv = "";
            Zip = "";
        }

        /// <summary>
        /// Replaces every field, including the status, so a responder passes the lookup result
        /// together with the data. Strings are stored exactly as given.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            DraneRenRemoteCmdResult statusResultId,
            Decimal instpk, String instName,
            Decimal grouppk,
            String groupN, String description,
            String street1, String street2,
            String country, String city, String stateprov,
            String zip)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            StatusResultId = statusResultId;

            InstPk = instpk;
            InstitutionName = instName;

            GroupPk = grouppk;
            GroupName = groupN;
            Description = description;
            Street1 = street1;
            Street2 = street2;
            Country = country;
            City = city;
            StateProv = stateprov;
            Zip = zip;
        }

        #region Transport Methods
        public override Byte[] GetTransportByteStream()
       {
            return GetByteStream(this);
       }
        /// <summary>
        /// The tag constants used here must match those read in InitfromXmlInternal, so a tag
        /// changed on one side must be changed on the other. The keys go to the Decimal overload of
        /// AddXmlElementLevel2, and the strings go to the string overload.
        /// </summary>
        public override Byte[] GetXml()
        {
            Byte[] retBytes = null;
            XmlDocument xml = null;
            XmlNode commandNode = null;
            try
            {
                CreateInitialXml(ref xml, ref commandNode);
                AddXmlElementLevel2(ref xml, ref commandNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref xml, ref commandNode, X_STATUS, StatusResultId2Str());
                AddXmlElementLevel2(ref xml, ref commandNode, X_INSTPK, InstPk);
                AddXmlElementLevel2(ref xml, ref commandNode, X_INSTNAME, InstitutionName);

                AddXmlElementLevel2(ref xml, ref commandNode, X_PK, GroupPk);
                AddXmlElementLevel2(ref xml, ref commandNode, X_GROUPNAME, GroupName);
                AddXmlElementLevel2(ref xml, ref commandNode, X_DESC, Description);

                AddXmlElementLevel2(ref xml, ref commandNode, X_STREET1, Street1);
                AddXmlElementLevel2(ref xml, ref commandNode, X_STREET2, Street2);
                AddXmlElementLevel2(ref xml, ref commandNode, X_COUNTRY, Country);
                AddXmlElementLevel2(ref xml, ref commandNode, X_CITY, City);
                AddXmlElementLevel2(ref xml, ref commandNode, X_STATEPROV, StateProv);
                AddXmlElementLevel2(ref xml, ref commandNode, X_ZIP, Zip);

                retBytes = XmlDocument2ByteArray(xml);
            }
            catch
            {
                // Any exception while building or converting the document gives null rather than
                // partial bytes, so callers must check the result for null.
                retBytes = null;
            }
            return retBytes;            
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // The incoming command is stored before it is checked, so CommandId shows what
                // actually arrived even when the body is rejected.
                CommandId = cmd;

                // Only this reply's own command is read. Any other id, like any exception below,
                // ends in the three-argument Init with Unknown endpoints and a Fail status.
                if (CommandId == DraneRenRemoteCmd.GetGroupAttrRespCmd)
                {
                    // The status travels as an integer and is cast straight to the enum. C# does
                    // not check such a cast, so a number with no matching member is kept as it is.
                    int statusReturnVal = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusReturnVal;

                    InstPk = GetXmlValueDecimal(abstracts, X_INSTPK);
                    InstitutionName = GetXmlValueString(abstracts, X_INSTNAME);

                    GroupPk = GetXmlValueDecimal(abstracts, X_PK);
                    GroupName = GetXmlValueString(abstracts, X_GROUPNAME);
                    Description = GetXmlValueString(abstracts, X_DESC);

                    Street1 = GetXmlValueString(abstracts, X_STREET1);
                    Street2 = GetXmlValueString(abstracts, X_STREET2);
                    Country = GetXmlValueString(abstracts, X_COUNTRY);
                    City = GetXmlValueString(abstracts, X_CITY);
                    StateProv = GetXmlValueString(abstracts, X_STATEPROV);
                    Zip = GetXmlValueString(abstracts, X_ZIP);
                }
                else
                {
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown,
                        DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown,
                    DraneRenRemoteCmdResult.Fail);
            }
        }
        #endregion Transport Methods
    }
}
