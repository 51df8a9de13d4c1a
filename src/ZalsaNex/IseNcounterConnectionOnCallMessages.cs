/*
 * Serializes and parses the request/response pair for an on-call query. The response carries the
 * answer as _isOnCall under X_ISONCALL. Constructors set each class's command id and Unknown
 * endpoints. The request's Init resets the status to NoStatus, and the response's Init takes the
 * status from the caller. GetXml builds the XML, returning null if anything throws.
 * InitfromXmlInternal accepts only the class's own command id and otherwise calls Init with
 * Unknown endpoints and a Fail status.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Linq;

namespace ZalsaNex
{
	[Serializable]
	public class IseNcounterConnectionOnCallReq : BaseMessage<IseNcounterConnectionOnCallReq>
	{
		/// <summary>
		/// Presets the command id, so an uninitialized request still serializes under its own
		/// command.
		/// </summary>
		public IseNcounterConnectionOnCallReq()
			: base()
		{
			// default source & destination
			SourceEndpoint = ApplicationEndpoint.Unknown;
			DestinationEndpoint = ApplicationEndpoint.Unknown;
			//default command
			CommandId = DraneRenRemoteCmd.IseNcounterConnectionOnCallReqCmd;
		}

		/// <summary>
		/// Sets NoStatus for an outgoing request. GetXml writes only command id and status, not
		/// these endpoints.
		/// </summary>
		public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint)
		{
			SourceEndpoint = sourceEndpoint;
			DestinationEndpoint = destinationEndpoint;
			StatusResultId = DraneRenRemoteCmdResult.NoStatus;
		}

		/// <summary>
		/// Delegates to GetByteStream with this instance.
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

			// A null buffer signals any failure in building or converting the document.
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
		/// The incoming command is stored first. Only the request id leads to reading X_STATUS,
		/// which is cast without a range check.
		/// </summary>
		protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
		{
			try
			{
				CommandId = cmd;
				if (CommandId == DraneRenRemoteCmd.IseNcounterConnectionOnCallReqCmd)
				{
					int Result = GetXmlValueInt(abstracts, X_STATUS);
					StatusResultId = (DraneRenRemoteCmdResult)Result;
				}
				else
					Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
			}
			catch
			{
				// Any exception while reading results in the same Fail initialization as a wrong
				// command.
				Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
			}
		}
	}

	[Serializable]
	public class IseNcounterConnectionOnCallResp : BaseMessage<IseNcounterConnectionOnCallResp>
	{
		/// <summary>
		/// The on-call answer. It is false until Init or parsing sets it.
		/// </summary>
		public bool _isOnCall;

    public IseNcounterConnectionOnCallResp(): base()
		{
			CommandId = DraneRenRemoteCmd.IseNcounterConnectionOnCallRespCmd;

			// default source & destination
			SourceEndpoint = ApplicationEndpoint.Unknown;
			DestinationEndpoint = ApplicationEndpoint.Unknown;

			_isOnCall = false;
		}

    /// <summary>
    /// The caller provides the status and flag together for the reply.
    /// </summary>
    public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, 
      DraneRenRemoteCmdResult statusResultId, bool isOnCall)
		{
			SourceEndpoint = sourceEndpoint;
			DestinationEndpoint = destinationEndpoint;
			StatusResultId = statusResultId;
			_isOnCall = isOnCall;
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
				// Written after command id and status.
				AddXmlElementLevel2(ref doc, ref node, X_ISONCALL, _isOnCall);

				buffer = XmlDocument2ByteArray(doc);

			}
			catch
			{
				buffer = null;
			}


			return buffer;
		}


		/// <summary>
		/// Status and then the flag are read only for the response command id. A request id here is
		/// treated as a mismatch.
		/// </summary>
		protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
		{
			try
			{
				CommandId = cmd;
				if (CommandId == DraneRenRemoteCmd.IseNcounterConnectionOnCallRespCmd)
				{
					int Result = GetXmlValueInt(abstracts, X_STATUS);

					StatusResultId = (DraneRenRemoteCmdResult)Result;
					_isOnCall = GetXmlValueBool(abstracts, X_ISONCALL);
				}
				else
					Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
			}
			catch
			{
				// Covers failures in either read with the Fail initialization.
				Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
			}
		}
	}
}
