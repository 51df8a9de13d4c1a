/*
 * Carries the reply to an add-user request: a status result plus a failure reason, both sent in
 * XML as integer strings. GetXml writes the command id, the status and the reason.
 * InitfromXmlInternal reads them back. It passes Fail with UnknownError when the command id does
 * not match or reading throws.
 */
namespace ZalsaNex {
	using System;
	using System.Linq;
	using System.Xml;
	using System.Xml.Linq;
	using System.Runtime.Serialization.Formatters.Binary;

	[Serializable()]
	public class AddUserResp : BaseMessage<AddUserResp> {

		public AddUserFailureEnum _failureStatus;

		public AddUserResp() {
			CommandId = DraneRenRemoteCmd.AddUserRespCmd;
			SourceEndpoint = ApplicationEndpoint.Unknown;
			DestinationEndpoint = ApplicationEndpoint.Unknown;

			// UnknownError is the default until a sender supplies a specific reason through Init.
			_failureStatus = AddUserFailureEnum.UnknownError;
		}

		/// <summary>
		/// The optional failure reason lets callers reporting success omit it.
		/// </summary>
		public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, DraneRenRemoteCmdResult statusResultId, 
					AddUserFailureEnum failureStatus = AddUserFailureEnum.UnknownError) {
			SourceEndpoint = sourceEndpoint;
			DestinationEndpoint = destinationEndpoint;
			StatusResultId = statusResultId;
			_failureStatus = failureStatus;
		}

		/// <summary>
		/// Convert objecto to a byte array that can be transport
		/// serialize the entire object
		/// </summary>
		public override byte[] GetTransportByteStream() {
			return GetByteStream(this);
		}
		/// <summary>
		/// Writes the enum's numeric value, which the parser casts back. For example, a member with
		/// value 3 becomes "3", so renumbering the enum changes what earlier messages mean.
		/// </summary>
		private string AddUserFailureStatus2Str(AddUserFailureEnum addUserFailure) {
			return ((int)addUserFailure).ToString();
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
				AddXmlElementLevel2(ref doc, ref commandNode, X_FAILURESTATUS, AddUserFailureStatus2Str(_failureStatus));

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
				if (CommandId == DraneRenRemoteCmd.AddUserRespCmd) {
					Int32 data = GetXmlValueInt(abstracts, X_STATUS);
					StatusResultId = (DraneRenRemoteCmdResult)data;
					// The cast accepts any integer, including values no member defines.
					_failureStatus = (AddUserFailureEnum)GetXmlValueInt(abstracts, X_FAILURESTATUS);
				}
				else {
					Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail, AddUserFailureEnum.UnknownError);
				}
			}
			catch {
				Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail, AddUserFailureEnum.UnknownError);
			}
		}
	}
}
