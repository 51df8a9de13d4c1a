/*
 * Carries a request to add a record with names, an identifier, a naming convention, a logo image
 * and contact details, and converts it to and from XML. Text fields become child elements in a
 * fixed order. The logo travels as a Base64 string in one element written after them.
 * InitfromXmlInternal reads the same elements and decodes the logo, passing Fail when the command
 * id does not match or any step throws.
 */
namespace ZalsaNex {
	using System;
	using System.Linq;
	using System.Xml;
	using System.Linq.Expressions;
	using System.Xml.Linq;
	using System.Runtime.Serialization.Formatters.Binary;

	[Serializable()]
	public class AddInstReq : BaseMessage<AddInstReq> {

		public String FullName;
		public String ShortName;
		public String Identifier;
		public String NamingConvention;
		/// <summary>
		/// Null when no logo is set; the XML form carries it as Base64 text.
		/// </summary>
		public Byte[] Logo;
		public String Street1;
		public String Street2;
		public String Country;
		public String City;
		public String StateProv;
		public String Zip;
		public String PhoneNumber;
		public String Website;


		public AddInstReq() {
			CommandId = DraneRenRemoteCmd.AddInstReqCmd;
			SourceEndpoint = ApplicationEndpoint.Unknown;
			DestinationEndpoint = ApplicationEndpoint.Unknown;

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
			PhoneNumber = "";
			Website = "";
		}

		public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, String fullname, String shortname, String identifier, String namingconvention,
						Byte[] logo, String street1, String street2, String country, String city, String stateprov, String zip, String phone, String website) {
			SourceEndpoint = sourceEndpoint;
			DestinationEndpoint = destinationEndpoint;

			FullName = fullname;
			ShortName = shortname;
			Identifier = identifier;
			NamingConvention = namingconvention;
			Logo = logo;
			Street1 = street1;
			Street2 = street2;
			Country = country;
			City = city;
			StateProv = stateprov;
			Zip = zip;
			PhoneNumber = phone;
			Website = website;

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
				CreateInitialXml(ref doc, ref commandNode);

				AddXmlElementLevel2(ref doc, ref commandNode, X_COMMAND_ID, CommandId2Str());
				AddXmlElementLevel2(ref doc, ref commandNode, X_STATUS, StatusResultId2Str());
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
				AddXmlElementLevel2(ref doc, ref commandNode, X_PHONE, PhoneNumber);
				AddXmlElementLevel2(ref doc, ref commandNode, X_WEBSITE, Website);

				// Starts empty so that a missing logo still produces an element, only with no
				// text.
				String base64 = "";
				// Convert.ToBase64String throws on a null array; the empty catch leaves base64
				// empty, so a null Logo is sent as an empty element instead of failing the whole
				// document.
				try {
					base64 = Convert.ToBase64String(Logo);
				}
				catch {
				}

				AddXmlElementLevel2(ref doc, ref commandNode, X_BYTES, base64);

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
				if (CommandId == DraneRenRemoteCmd.AddInstReqCmd) {
					// The status is read first, and the cast to the result enum accepts any
					// integer without a range check.
					Int32 data = GetXmlValueInt(abstracts, X_STATUS);
					StatusResultId = (DraneRenRemoteCmdResult)data;
					FullName = GetXmlValueString(abstracts, X_FULLNAME);
					ShortName = GetXmlValueString(abstracts, X_SHORTNAME);
					Identifier = GetXmlValueString(abstracts, X_IDENTIFIER);
					NamingConvention = GetXmlValueString(abstracts, X_NAMINGCON);
					Street1 = GetXmlValueString(abstracts, X_STREET1);
					Street2 = GetXmlValueString(abstracts, X_STREET2);
					Country = GetXmlValueString(abstracts, X_COUNTRY);
					City = GetXmlValueString(abstracts, X_CITY);
					StateProv = GetXmlValueString(abstracts, X_STATEPROV);
					Zip = GetXmlValueString(abstracts, X_ZIP);
					PhoneNumber = GetXmlValueString(abstracts, X_PHONE);
					Website = GetXmlValueString(abstracts, X_WEBSITE);

					String base64 = GetXmlValueString(abstracts, X_BYTES);
					// An empty element decodes to a null Logo, not an empty array. For example, a
					// zero-length logo is sent as "" and comes back as null. Malformed Base64
					// makes FromBase64String throw, and the outer catch passes a Fail status.
					if (!String.IsNullOrEmpty(base64)) {
						Byte[] bytes = Convert.FromBase64String(base64);
						Logo = bytes;
					}
					else {
						Logo = null;
					}
				}
				else {
					// Calls the three-argument Init, not the overload declared above, which takes
					// fifteen arguments; it is given Unknown endpoints and a Fail status.
					Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
				}
			}
			catch {
				Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
			}
		}
	}
}
