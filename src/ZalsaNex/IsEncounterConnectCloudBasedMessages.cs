/*
 * Serializes and parses the request/response pair for a query whose reply is one boolean, stored
 * as _isCloudBased. The constructor sets each class's command id and Unknown endpoints. Init fills
 * the outgoing fields, and GetXml writes command id, status and, for the response, the
 * X_ISCLOUDBASED flag. On receipt, InitfromXmlInternal restores those fields only when the
 * incoming command matches the class. A mismatch or an exception instead ends in an Init call with
 * Unknown endpoints and a Fail status.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Linq;

namespace ZalsaNex
{
	[Serializable]
	public class IsEncounterConnectCloudBasedReq : BaseMessage<IsEncounterConnectCloudBasedReq>
	{
		/// <summary>
		/// Endpoints start Unknown, and the command id is preset so the object serializes under the
		/// right command before Init runs.
		/// </summary>
		public IsEncounterConnectCloudBasedReq()
			: base()
		{
			// default source & destination
			SourceEndpoint = ApplicationEndpoint.Unknown;
			DestinationEndpoint = ApplicationEndpoint.Unknown;
			//default command
			CommandId = DraneRenRemoteCmd.IsEncounterConnectCloudBasedReqCmd;
		}

		/// <summary>
		/// Sets NoStatus since the request holds no outcome. The endpoints are kept on the object
		/// but are not part of GetXml's output.
		/// </summary>
		public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint)
		{
			SourceEndpoint = sourceEndpoint;
			DestinationEndpoint = destinationEndpoint;
			StatusResultId = DraneRenRemoteCmdResult.NoStatus;
		}

		/// <summary>
		/// Returns whatever GetByteStream produces for this instance.
		/// </summary>
		public override byte[] GetTransportByteStream()
		{
			byte[] byteStream = GetByteStream(this);
			return byteStream;
		}

		public override byte[] GetXml()
		{
			byte[] buffer = null;
			XmlDocument doc = null;
			XmlNode node = null;

			// Exceptions are caught and turned into a null buffer, so a null result is the only
			// failure signal.
			try
			{
				CreateInitialXml(ref doc, ref node);

				AddXmlElementLevel2(ref doc, ref node, X_COMMAND_ID, CommandId2Str());
				AddXmlElementLevel2(ref doc, ref node, X_STATUS, StatusResultId2Str());

				buffer = XmlDocument2ByteArray(doc);

			}
			catch
			{
				buffer = null;
			}


			return buffer;
		}


		/// <summary>
		/// The received command is assigned first. Only the matching request id leads to reading
		/// X_STATUS, whose integer is cast straight to the status enum.
		/// </summary>
		protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
		{
			try
			{
				CommandId = cmd;
				if (CommandId == DraneRenRemoteCmd.IsEncounterConnectCloudBasedReqCmd)
				{
					int Result = GetXmlValueInt(abstracts, X_STATUS);
					StatusResultId = (DraneRenRemoteCmdResult)Result;
				}
				else
					Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
			}
			catch
			{
				// Reached when reading the status throws. The outcome is the same Init call as for
				// a wrong command.
				Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
			}
		}
	}

	[Serializable]
	public class IsEncounterConnectCloudBasedResp : BaseMessage<IsEncounterConnectCloudBasedResp>
	{
		/// <summary>
		/// The reply value. It is false by default and written under X_ISCLOUDBASED.
		/// </summary>
		public bool _isCloudBased;

		public IsEncounterConnectCloudBasedResp()
			: base()
		{
			CommandId = DraneRenRemoteCmd.IsEncounterConnectCloudBasedRespCmd;

			// default source & destination
			SourceEndpoint = ApplicationEndpoint.Unknown;
			DestinationEndpoint = ApplicationEndpoint.Unknown;

			_isCloudBased = false;
		}

		/// <summary>
		/// The caller chooses the status, unlike the request's Init, which always sets NoStatus.
		/// </summary>
		public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, 
      DraneRenRemoteCmdResult statusResultId,	bool isCloudBased)
		{
			SourceEndpoint = sourceEndpoint;
			DestinationEndpoint = destinationEndpoint;
			StatusResultId = statusResultId;
			_isCloudBased = isCloudBased;
		}

		public override byte[] GetTransportByteStream()
		{
			byte[] byteStream = GetByteStream(this);

			return byteStream;
		}

		public override byte[] GetXml()
		{
			byte[] buffer = null;
			XmlDocument doc = null;
			XmlNode node = null;

			try
			{
				CreateInitialXml(ref doc, ref node);

				AddXmlElementLevel2(ref doc, ref node, X_COMMAND_ID, CommandId2Str());
				AddXmlElementLevel2(ref doc, ref node, X_STATUS, StatusResultId2Str());
				// The extra response field is appended last, after command id and status.
				AddXmlElementLevel2(ref doc, ref node, X_ISCLOUDBASED, _isCloudBased);

				buffer = XmlDocument2ByteArray(doc);

			}
			catch
			{
				buffer = null;
			}


			return buffer;
		}
		/// <summary>
		/// Reads status first, then the flag, and only for the response command id. A request id
		/// arriving here is treated as a mismatch.
		/// </summary>
		protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
		{
			try
			{
				CommandId = cmd;
				if (CommandId == DraneRenRemoteCmd.IsEncounterConnectCloudBasedRespCmd)
				{
					int Result = GetXmlValueInt(abstracts, X_STATUS);

					StatusResultId = (DraneRenRemoteCmdResult)Result;
					_isCloudBased = GetXmlValueBool(abstracts, X_ISCLOUDBASED);
				}
				else
					Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
			}
			catch
			{
				// Any exception in either read ends in the Fail initialization.
				Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
			}
		}
	}
}
