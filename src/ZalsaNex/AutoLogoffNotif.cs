namespace ZalsaNex {
	using System;
	using System.Linq;
	using System.Xml;
	using System.Xml.Linq;
	using System.Runtime.Serialization.Formatters.Binary;

	/// <summary>
	/// Used by the Portal Services to inform the UI that we are about to logoff this user
	/// </summary>
	[Serializable()]
	public class AutoLogoffNotif : BaseMessage<AutoLogoffNotif> {

		public AutoLogoffReasonEnum _reason;

		public AutoLogoffNotif() {
			CommandId = DraneRenRemoteCmd.AutoLogoffNotifCmd;
			SourceEndpoint = ApplicationEndpoint.Unknown;
			DestinationEndpoint = ApplicationEndpoint.Unknown;

			// The reason stays Unknown until Init or parsing sets one.
			_reason = AutoLogoffReasonEnum.Unknown;
		}

		public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, AutoLogoffReasonEnum reason) {
			SourceEndpoint = sourceEndpoint;
			DestinationEndpoint = destinationEndpoint;
			_reason = reason;
			// A notification starts with no result status.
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
		/// Writes the enum's integer value, e.g. a member with value 2 becomes "2", which the
		/// reader casts back.
		/// </summary>
		private string AutoLogoffReason2Str(AutoLogoffReasonEnum reason) {
			return ((int)reason).ToString();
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
				AddXmlElementLevel2(ref doc, ref commandNode, X_REASON, AutoLogoffReason2Str(_reason));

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
				if (CommandId == DraneRenRemoteCmd.AutoLogoffNotifCmd) {
					Int32 data = GetXmlValueInt(abstracts, X_STATUS);
					StatusResultId = (DraneRenRemoteCmdResult)data;
					// Read after the status. If this element is missing, the catch makes the
					// message Fail. The cast accepts any integer.
					_reason = (AutoLogoffReasonEnum)GetXmlValueInt(abstracts, X_REASON);
				}
				else {
					// base. selects the inherited overload that takes a result, because this
					// class's Init takes a reason in that position. _reason keeps its previous
					// value.
					base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
				}
			}
			catch {
				base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
			}
		}
	}
}
