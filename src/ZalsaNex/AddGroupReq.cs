/*
 * Carries a request to add a group, with its address, under the record keyed by InstPk, and
 * converts it to and from XML for transport. The constructor and Init fill the fields. GetXml
 * writes the command id, the status and each field as child elements in a fixed order, and
 * InitfromXmlInternal reads the same elements back. A request built by Init has status NoStatus. A
 * received message whose command id does not match, or whose parsing throws, is given a Fail
 * status instead.
 */
namespace ZalsaNex {
	using System;
	using System.Linq;
	using System.Xml;
	using System.Xml.Linq;
	using System.Runtime.Serialization.Formatters.Binary;

	[Serializable()]
	public class AddGroupReq : BaseMessage<AddGroupReq> {

		public Decimal InstPk;
		public String GroupName;
		public String Desciption;
		public String Street1;
		public String Street2;
		public String Country;
		public String City;
		public String StateProv;
		public String Zip;

		/// <summary>
		/// Strings start empty rather than null, and InstPk starts at -1, until Init or parsing
		/// replaces them.
		/// </summary>
		public AddGroupReq() {
			CommandId = DraneRenRemoteCmd.AddGroupReqCmd;
			SourceEndpoint = ApplicationEndpoint.Unknown;
			DestinationEndpoint = ApplicationEndpoint.Unknown;
			
			InstPk = -1;
			Desciption = "";
			GroupName = "";
			Street1 = "";
			Street2 = "";
			Country = "";
			City = "";
			StateProv = "";
			Zip = "";
		}

		public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, Decimal instpk, String groupName, String desciption, String street1, String street2,
			String country, String city, String stateprov, String zip) {
			SourceEndpoint = sourceEndpoint;
			DestinationEndpoint = destinationEndpoint;
			
			InstPk = instpk;
			GroupName = groupName;
			Desciption = desciption;
			Street1 = street1;
			Street2 = street2;
			Country = country;
			City = city;
			StateProv = stateprov;
			Zip = zip;

			// Replaces any status left by earlier parsing with NoStatus.
			StatusResultId = DraneRenRemoteCmdResult.NoStatus;
		}

		/// <summary>
		/// Convert objecto to a byte array that can be transport
		/// serialize the entire object
		/// </summary>
		public override byte[] GetTransportByteStream() {
			return GetByteStream(this);
		}

		/// <summary>
		/// Create a Xml of the command
		/// </summary>
		public override byte[] GetXml() {
			Byte[] transportBuffer = null;
			XmlDocument doc = null;
			XmlNode commandNode = null;
			try {
				// CreateInitialXml must run first, because doc and commandNode start null and
				// every element below is appended to what it returns through the ref arguments.
				CreateInitialXml(ref doc, ref commandNode);

				AddXmlElementLevel2(ref doc, ref commandNode, X_COMMAND_ID, CommandId2Str());
				AddXmlElementLevel2(ref doc, ref commandNode, X_STATUS, StatusResultId2Str());
				AddXmlElementLevel2(ref doc, ref commandNode, X_INSTPK, InstPk);
				AddXmlElementLevel2(ref doc, ref commandNode, X_GROUPNAME, GroupName);
				AddXmlElementLevel2(ref doc, ref commandNode, X_DESC, Desciption);
				AddXmlElementLevel2(ref doc, ref commandNode, X_STREET1, Street1);
				AddXmlElementLevel2(ref doc, ref commandNode, X_STREET2, Street2);
				AddXmlElementLevel2(ref doc, ref commandNode, X_COUNTRY, Country);
				AddXmlElementLevel2(ref doc, ref commandNode, X_CITY, City);
				AddXmlElementLevel2(ref doc, ref commandNode, X_STATEPROV, StateProv);
				AddXmlElementLevel2(ref doc, ref commandNode, X_ZIP, Zip);

				transportBuffer = XmlDocument2ByteArray(doc);
			}
			catch {
				transportBuffer = null;
			}

			return transportBuffer;
		}

		/// <summary>
		/// Parse the XML up and populate this object from the XML
		/// </summary>
		protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd) {
			try {
				CommandId = cmd;
				if (CommandId == DraneRenRemoteCmd.AddGroupReqCmd) {
					// The status is read before the fields, and the cast to the result enum
					// accepts any integer without a range check.
					Int32 data = GetXmlValueInt(abstracts, X_STATUS);
					StatusResultId = (DraneRenRemoteCmdResult)data;

					// A value that fails to convert throws, and the catch below passes a Fail
					// status; fields assigned before the failure are not reset by this method.
					InstPk = GetXmlValueDecimal(abstracts, X_INSTPK);
					GroupName = GetXmlValueString(abstracts, X_GROUPNAME);
					Desciption = GetXmlValueString(abstracts, X_DESC);
					Street1 = GetXmlValueString(abstracts, X_STREET1);
					Street2 = GetXmlValueString(abstracts, X_STREET2);
					Country = GetXmlValueString(abstracts, X_COUNTRY);
					City = GetXmlValueString(abstracts, X_CITY);
					StateProv = GetXmlValueString(abstracts, X_STATEPROV);
					Zip = GetXmlValueString(abstracts, X_ZIP);
				}
				else {
					// This three-argument Init is not the overload declared above, which takes
					// eleven arguments; it is given Unknown endpoints and a Fail status.
					Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
				}
			}
			catch {
				Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
			}
		}
	}
}
