/*
 * Requests an update of one group record: the key of its institution, its own key, its name, its
 * description and its postal address. Init sets every field and resets the status to NoStatus.
 * GetXml writes the command id and status, then each field as its own element, and
 * InitfromXmlInternal reads the same element names back into the fields. A failed write returns
 * null, and a failed read or a foreign command ends in a Fail result.
 */
using System;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

using System.Xml;
using System.Xml.Schema;

namespace ZalsaNex
{
    [Serializable]
    public class UpdateGroupReq : BaseMessage<UpdateGroupReq>
    {
        /// <summary>
        /// Both keys start at -1 on a fresh object; an incoming message replaces them with whatever
        /// decimal the XML carries.
        /// </summary>
        public Decimal InstPk = -1;
        public Decimal GroupPk = -1;
        public String GroupName = "";
        public String Description = "";
        public String Street1 = "";
        public String Street2 = "";
        public String Country = "";
        public String City = "";
        public String Stateprov = "";
        public String Zip = "";
        
        /// <summary>
        /// Only the command id set here separates this message from the other BaseMessage types,
        /// and Init leaves it unchanged.
        /// </summary>
        public UpdateGroupReq()
        {
            CommandId = DraneRenRemoteCmd.UpdateGroupReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;

        }

        /// <summary>
        /// Overwrites every payload field in one call, so a caller changing only the name must
        /// still pass the current address values or they are replaced; null strings are stored as
        /// given.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, 
            ApplicationEndpoint destinationEndpoint,
            Decimal instpk,
            Decimal grouppk,
            String groupname,
            String description,
            String street1,
            String street2,
            String country,
            String city,
            String stateprov,
            String zip)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
            InstPk = instpk;
            GroupPk = grouppk;
            GroupName = groupname;
            Description = description;
            Street1 = street1;
            Street2 = street2;
            Country = country;
            City = city;
            Stateprov = stateprov;
            Zip = zip;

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

                // The two keys go out as Decimal values, while the rest go out as strings. The
                // group key uses the generic X_PK name and the institution key uses X_INSTPK, the
                // reverse of UpdateInstReq, where X_PK holds the institution key.
                AddXmlElementLevel2(ref xmlDoc, ref commandNode, this.X_INSTPK, InstPk);
                AddXmlElementLevel2(ref xmlDoc, ref commandNode, this.X_PK, GroupPk);
                AddXmlElementLevel2(ref xmlDoc, ref commandNode, this.X_GROUPNAME, GroupName);
                AddXmlElementLevel2(ref xmlDoc, ref commandNode, this.X_DESC, Description);

                AddXmlElementLevel2(ref xmlDoc, ref commandNode, this.X_STREET1, Street1);
                AddXmlElementLevel2(ref xmlDoc, ref commandNode, this.X_STREET2, Street2);
                AddXmlElementLevel2(ref xmlDoc, ref commandNode, this.X_COUNTRY, Country);
                AddXmlElementLevel2(ref xmlDoc, ref commandNode, this.X_CITY, City);
                AddXmlElementLevel2(ref xmlDoc, ref commandNode, this.X_STATEPROV, Stateprov);
                AddXmlElementLevel2(ref xmlDoc, ref commandNode, this.X_ZIP, Zip);
                
                // Reached only after every element was added; an exception above sends control to
                // the catch, and the method returns null.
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
                // A command other than UpdateGroupReqCmd leaves the payload fields untouched and
                // marks the object as failed.
                if (CommandId == DraneRenRemoteCmd.UpdateGroupReqCmd)
                {
                    Int32 resId = GetXmlValueInt(abstracts, this.X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)resId;

                    // If reading either key throws, control passes to the catch below, and the
                    // later fields are not read.
                    InstPk = GetXmlValueDecimal(abstracts, X_INSTPK);
                    GroupPk = GetXmlValueDecimal(abstracts, X_PK);
                    GroupName = GetXmlValueString(abstracts, X_GROUPNAME);
                    Description = GetXmlValueString(abstracts, X_DESC);
                    Street1 = GetXmlValueString(abstracts, X_STREET1);
                    Street2 = GetXmlValueString(abstracts, X_STREET2);
                    Country = GetXmlValueString(abstracts, X_COUNTRY);
                    City = GetXmlValueString(abstracts, X_CITY);
                    Stateprov = GetXmlValueString(abstracts, X_STATEPROV);
                    Zip = GetXmlValueString(abstracts, X_ZIP);
                    
                }
                else
                {
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // Fields assigned before the exception keep their new values while the status
                // becomes Fail, so callers should check the status before using any field.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }

    }

}
