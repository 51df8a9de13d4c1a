/*
 * Carries a request to add a user account, with credentials, a profile key, contact details and
 * two lists: device keys and group memberships. GetXml writes the scalar fields as child elements,
 * then AddDevices and AddGroups each append one list element, devices first. InitfromXmlInternal
 * reads the scalars and hands the first and second list elements to GetDevices and GetGroups. The
 * writer's order is therefore what tells the two lists apart. A command id mismatch or any
 * exception leads to a Fail status.
 */
namespace ZalsaNex {
	using System;
	using System.Linq;
	using System.Xml;
	using System.Xml.Linq;
	using System.Runtime.Serialization.Formatters.Binary;
	using System.Collections.Generic;

	[Serializable()]
	public class AddUserReq : BaseMessage<AddUserReq> {

		public Decimal InstPk;
		public String Username;
		public String Password;
		public Decimal pacsUserProfilePk;
		public String FullName;
		public String Email;
		public String Phone;
		public String Street1;
		public String Street2;
		public String Country;
		public String City;
		public String Stateprov;
		public String Zip;
		/// <summary>
		/// Not null after construction, but Init stores whatever list the caller passes, including
		/// null.
		/// </summary>
		public List<Decimal> Devices;
		/// <summary>
		/// Only each entry's groupPk is written to XML; the command member is not sent and is set
		/// to Add when parsed.
		/// </summary>
		public List<UserGroup_Object> Groups;

		public AddUserReq() {
			CommandId = DraneRenRemoteCmd.AddUserReqCmd;
			SourceEndpoint = ApplicationEndpoint.Unknown;
			DestinationEndpoint = ApplicationEndpoint.Unknown;

			InstPk = -1;
			Username = "";
			Password = "";
			pacsUserProfilePk = 0;
			FullName = "";
			Email = "";
			Phone = "";
			Street1 = "";
			Street2 = "";
			Country = "";
			City = "";
			Stateprov = "";
			Zip = "";
			Devices = new List<Decimal>();
			Groups = new List<UserGroup_Object>();
		}

		public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, Decimal instpk, String username, String password, Decimal pupPk, String fullname, String email,
						String phone, String street1, String street2, String country, String city, String stateprov, String zip, List<Decimal> devices, List<UserGroup_Object> groups) {
			SourceEndpoint = sourceEndpoint;
			DestinationEndpoint = destinationEndpoint;

			InstPk = instpk;
			Username = username;
			Password = password;
			pacsUserProfilePk = pupPk;
			FullName = fullname;
			Email = email;
			Phone = phone;
			Street1 = street1;
			Street2 = street2;
			Country = country;
			City = city;
			Stateprov = stateprov;
			Zip = zip;
			// The caller's list objects are stored by reference, so later changes the caller makes
			// to them show up in this message.
			Devices = devices;
			Groups = groups;

			StatusResultId = DraneRenRemoteCmdResult.NoStatus;
		}

		/// <summary>
		/// Convert objecto to a byte array that can be transport
		/// serialize the entire object
		/// </summary>
		public override byte[] GetTransportByteStream() {
			return GetByteStream(this);
		}

		private void AddDevices(ref XmlDocument doc, ref XmlNode commandNode) {
			// The list element is appended even when Devices is null or empty, so the parser
			// always sees two list elements. For example, null Devices is sent as an empty list
			// and read back as an empty list.
			XmlNode listNode = doc.CreateElement(X_LIST);

			if (Devices != null && Devices.Count > 0) {
				foreach (Decimal devicePk in Devices) {
					XmlNode temp = doc.CreateElement(X_PK);
					temp.AppendChild(doc.CreateTextNode(devicePk.ToString()));
					listNode.AppendChild(temp);
				}
			}
			commandNode.AppendChild(listNode);
		}

		private void AddGroups(ref XmlDocument doc, ref XmlNode commandNode) {
			// Uses the same element name as the device list; the two lists differ only in position
			// and in the names of their children.
			XmlNode listNode = doc.CreateElement(X_LIST);

			if (Groups != null && Groups.Count > 0) {
				foreach (UserGroup_Object groupPk in Groups) {
					XmlNode temp = doc.CreateElement(X_GROUP);
					temp.AppendChild(doc.CreateTextNode(groupPk.groupPk.ToString()));
					listNode.AppendChild(temp);
				}
			}
			commandNode.AppendChild(listNode);
		}

		/// <summary>
		/// Replaces Devices with a new list on every call, so earlier contents are discarded. Only
		/// direct children named X_PK are read. An entry whose text does not convert to a decimal
		/// is skipped silently; three entries with one bad value give a two-element list.
		/// </summary>
		private void GetDevices(ref XElement listNode) {
			Devices = null;
			Devices = new List<decimal>();
			IEnumerable<XElement> elems = from el in listNode.Elements(X_PK) select el;
			Decimal pk;
			foreach (XElement elem in elems) {
				try {
					pk = Convert.ToDecimal(elem.Value);
					Devices.Add(pk);
				}
				catch {
				}
			}
		}

		/// <summary>
		/// Builds a new Groups list and gives each parsed entry the Add command, since the XML
		/// carries only the group key. Entries that fail to convert are skipped, as in GetDevices.
		/// </summary>
		private void GetGroups(ref XElement listNode) {
			Groups = null;
			Groups = new List<UserGroup_Object>();
			IEnumerable<XElement> elems = from el in listNode.Elements(X_GROUP) select el;
			UserGroup_Object ugobj;
			foreach (XElement elem in elems) {
				try {
					ugobj = new UserGroup_Object();
					ugobj.groupPk = Convert.ToDecimal(elem.Value);
					ugobj.command = UserGroup_Command.Add;
					Groups.Add(ugobj);
				}
				catch {
				}
			}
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
				AddXmlElementLevel2(ref doc, ref commandNode, X_INSTPK, InstPk);
				AddXmlElementLevel2(ref doc, ref commandNode, X_USERNAME, Username);
				AddXmlElementLevel2(ref doc, ref commandNode, X_PASSWORD, Password);
				AddXmlElementLevel2(ref doc, ref commandNode, X_PACSUSERPROFILEPK, pacsUserProfilePk);
				AddXmlElementLevel2(ref doc, ref commandNode, X_FULLNAME, FullName);
				AddXmlElementLevel2(ref doc, ref commandNode, X_EMAIL, Email);
				AddXmlElementLevel2(ref doc, ref commandNode, X_PHONE, Phone);
				AddXmlElementLevel2(ref doc, ref commandNode, X_STREET1, Street1);
				AddXmlElementLevel2(ref doc, ref commandNode, X_STREET2, Street2);
				AddXmlElementLevel2(ref doc, ref commandNode, X_COUNTRY, Country);
				AddXmlElementLevel2(ref doc, ref commandNode, X_CITY, City);
				AddXmlElementLevel2(ref doc, ref commandNode, X_STATEPROV, Stateprov);
				AddXmlElementLevel2(ref doc, ref commandNode, X_ZIP, Zip);

				// Devices must be appended before groups, because the parser takes the first list
				// as devices and the second as groups.
				AddDevices(ref doc, ref commandNode);
				AddGroups(ref doc, ref commandNode);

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
				if (CommandId == DraneRenRemoteCmd.AddUserReqCmd) {
					// The cast to the result enum accepts any integer without a range check.
					Int32 data = GetXmlValueInt(abstracts, X_STATUS);
					StatusResultId = (DraneRenRemoteCmdResult)data;
					InstPk = GetXmlValueDecimal(abstracts, X_INSTPK);
					Username = GetXmlValueString(abstracts, X_USERNAME);
					Password = GetXmlValueString(abstracts, X_PASSWORD);
					pacsUserProfilePk = GetXmlValueDecimal(abstracts, X_PACSUSERPROFILEPK);
					FullName = GetXmlValueString(abstracts, X_FULLNAME);
					Email = GetXmlValueString(abstracts, X_EMAIL);
					Phone = GetXmlValueString(abstracts, X_PHONE);
					Street1 = GetXmlValueString(abstracts, X_STREET1);
					Street2 = GetXmlValueString(abstracts, X_STREET2);
					Country = GetXmlValueString(abstracts, X_COUNTRY);
					City = GetXmlValueString(abstracts, X_CITY);
					Stateprov = GetXmlValueString(abstracts, X_STATEPROV);
					Zip = GetXmlValueString(abstracts, X_ZIP);

					IEnumerable<XElement> elems = from el in abstracts.Elements(X_LIST) select el;
					XElement[] lists = elems.ToArray();
					// Exactly two list elements are required. With any other count, Devices and
					// Groups are left as they were and no error is raised.
					if (lists != null && lists.Length == 2) {
						GetDevices(ref lists[0]);
						GetGroups(ref lists[1]);
					}
				}
				else {
					// Calls the three-argument Init rather than the seventeen-argument overload
					// declared above, passing Unknown endpoints and a Fail status.
					Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
				}
			}
			catch {
				Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
			}
		}
	}
}
