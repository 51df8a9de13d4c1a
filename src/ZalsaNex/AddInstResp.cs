namespace ZalsaNex {
	using System;
	using System.Linq;
	using System.Xml;
	using System.Xml.Linq;
	using System.Runtime.Serialization.Formatters.Binary;

	/// <summary>
	/// A response carries only its command and result status, with no payload fields.
	/// </summary>
	[Serializable()]
	public class AddInstResp : BaseMessage<AddInstResp> {

		public AddInstResp() {
			CommandId = DraneRenRemoteCmd.AddInstRespCmd;
			SourceEndpoint = ApplicationEndpoint.Unknown;
			DestinationEndpoint = ApplicationEndpoint.Unknown;
		}

		/// <summary>
		/// The caller supplies the result here rather than resetting it to NoStatus.
		/// </summary>
		public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, DraneRenRemoteCmdResult statusResultId) {
			SourceEndpoint = sourceEndpoint;
			DestinationEndpoint = destinationEndpoint;
			StatusResultId = statusResultId;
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
				if (CommandId == DraneRenRemoteCmd.AddInstRespCmd) {
					Int32 data = GetXmlValueInt(abstracts, X_STATUS);
					// The cast accepts any integer, including values with no named result.
					StatusResultId = (DraneRenRemoteCmdResult)data;
				}
				else {
					// On a different command, or when the status is missing or non-numeric, the
					// message becomes Fail with unknown endpoints.
					Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
				}
			}
			catch {
				Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
			}
		}
	}
}
