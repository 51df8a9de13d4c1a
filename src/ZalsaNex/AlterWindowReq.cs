/*
 * Carries a request naming one window change from AlterWindowCmdEnum, and converts it to and from
 * XML. The change is sent as its integer value next to the command id and status, and is read back
 * by casting. A mismatched command id or a failed read passes Fail to the base Init.
 */
namespace ZalsaNex {
	using System;
	using System.Linq;
	using System.Xml;
	using System.Xml.Linq;
	using System.Runtime.Serialization.Formatters.Binary;

	[Serializable()]
	public class AlterWindowReq : BaseMessage<AlterWindowReq> {

		public AlterWindowCmdEnum _alterCmd;

		public AlterWindowReq() {
			CommandId = DraneRenRemoteCmd.AlterWindowReqCmd;
			SourceEndpoint = ApplicationEndpoint.Unknown;
			DestinationEndpoint = ApplicationEndpoint.Unknown;

			// Contract is the value a new request holds until Init sets another.
			_alterCmd = AlterWindowCmdEnum.Contract;
		}

		public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, AlterWindowCmdEnum alterCmd) {
			SourceEndpoint = sourceEndpoint;
			DestinationEndpoint = destinationEndpoint;
			_alterCmd = alterCmd;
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
		/// Sends the enum member's numeric value, so both ends must share the same numbering.
		/// </summary>
		private string AlterWindowCmd2Str(AlterWindowCmdEnum alterCmd) {
			return ((int)alterCmd).ToString();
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
				AddXmlElementLevel2(ref doc, ref commandNode, X_ALTERCMD, AlterWindowCmd2Str(_alterCmd));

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
				if (CommandId == DraneRenRemoteCmd.AlterWindowReqCmd) {
					Int32 data = GetXmlValueInt(abstracts, X_STATUS);
					StatusResultId = (DraneRenRemoteCmdResult)data;
					// The cast accepts any integer, whether or not a member defines it.
					_alterCmd = (AlterWindowCmdEnum)GetXmlValueInt(abstracts, X_ALTERCMD);
				}
				else {
					// base.Init is named explicitly because the Init declared here takes a window
					// command in the position where this call passes a result.
					base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
				}
			}
			catch {
				base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
			}
		}
	}
}
