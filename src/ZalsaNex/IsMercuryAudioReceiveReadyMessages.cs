/*
 * Defines the request/response pair for a readiness check, with the answer in _isReady. The
 * request constructor sets the command id and Unknown endpoints, and this request defines no Init
 * of its own. The response is filled by its four-argument Init and adds X_ISREADY to the XML. Both
 * classes serialize through GetXml, which returns null on failure. Both parse through
 * InitfromXmlInternal, which reads fields only for the class's own command id.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Linq;

namespace ZalsaNex
{
	[Serializable]
	public class IsMercuryAudioReceiveReadyReq : BaseMessage<IsMercuryAudioReceiveReadyReq>
	{
    /// <summary>
    /// This class defines no Init, so a sender relies on these defaults or sets the properties
    /// directly.
    /// </summary>
    public IsMercuryAudioReceiveReadyReq(): base()
		{
			// default source & destination
			SourceEndpoint = ApplicationEndpoint.Unknown;
			DestinationEndpoint = ApplicationEndpoint.Unknown;
			//default command
      CommandId = DraneRenRemoteCmd.IsMercuryAudioReceiveReadyReqCmd;
		}

		/// <summary>
		/// Returns GetByteStream's output for this instance.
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

			// Catches any failure and returns null instead of throwing.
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
		/// cmd is assigned first. For the request id only X_STATUS is read and cast to the status
		/// enum, which accepts undefined values.
		/// </summary>
		protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
		{
			try
			{
				CommandId = cmd;
				if (CommandId == DraneRenRemoteCmd.IsMercuryAudioReceiveReadyReqCmd)
				{
					int Result = GetXmlValueInt(abstracts, X_STATUS);
					StatusResultId = (DraneRenRemoteCmdResult)Result;
				}
				else
					Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
			}
			catch
			{
				// An exception while reading gets the same Init call with Fail as a mismatched
				// command.
				Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
			}
		}
	}

	[Serializable]
	public class IsMercuryAudioReceiveReadyResp : BaseMessage<IsMercuryAudioReceiveReadyResp>
	{
		/// <summary>
		/// The readiness answer. It defaults to false.
		/// </summary>
		public bool _isReady;

    public IsMercuryAudioReceiveReadyResp()
      : base()
		{
      CommandId = DraneRenRemoteCmd.IsMercuryAudioReceiveReadyRespCmd;

			// default source & destination
			SourceEndpoint = ApplicationEndpoint.Unknown;
			DestinationEndpoint = ApplicationEndpoint.Unknown;

			_isReady = false;
		}

		/// <summary>
		/// Sets routing, status and the readiness flag in one call.
		/// </summary>
		public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, DraneRenRemoteCmdResult statusResultId,
		  bool isReady)
		{
			SourceEndpoint = sourceEndpoint;
			DestinationEndpoint = destinationEndpoint;
			StatusResultId = statusResultId;
			_isReady = isReady;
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
        // Appended after command id and status.
        AddXmlElementLevel2(ref doc, ref node, X_ISREADY, _isReady);

				buffer = XmlDocument2ByteArray(doc);

			}
			catch
			{
				buffer = null;
			}


			return buffer;
		}


		/// <summary>
		/// Reads status, then the flag, only for the response command id.
		/// </summary>
		protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
		{
			try
			{
				CommandId = cmd;
				if (CommandId == DraneRenRemoteCmd.IsMercuryAudioReceiveReadyRespCmd)
				{
					int Result = GetXmlValueInt(abstracts, X_STATUS);

					StatusResultId = (DraneRenRemoteCmdResult)Result;
          _isReady = GetXmlValueBool(abstracts, X_ISREADY);
				}
				else
					Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
			}
			catch
			{
				// Either read failing ends in the Fail initialization.
				Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
			}
		}
	}
}
