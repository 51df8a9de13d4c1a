/*
 * Builds and parses the request/response pair for a connection check whose answer is a single
 * boolean. Each constructor fixes the class's own command id and starts both endpoints at Unknown.
 * A sender calls Init, then GetXml or GetTransportByteStream. A receiver rebuilds the object
 * through InitfromXmlInternal, which accepts only the class's own command id. The request carries
 * just command id and status, and the response adds the flag under X_ISCONNECTED.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Linq;

namespace ZalsaNex
{
	[Serializable]
	public class IsConnectedToeNcounterServerReq : BaseMessage<IsConnectedToeNcounterServerReq>
	{
		/// <summary>
		/// The command id is set here, so a new request already identifies itself correctly even if
		/// Init is never called.
		/// </summary>
		public IsConnectedToeNcounterServerReq()
			: base()
		{
			// default source & destination
			SourceEndpoint = ApplicationEndpoint.Unknown;
			DestinationEndpoint = ApplicationEndpoint.Unknown;
			//default command
			CommandId = DraneRenRemoteCmd.IsConnectedToeNcounterServerReqCmd;
		}

		/// <summary>
		/// Status is reset to NoStatus because a request carries no result yet. GetXml does not
		/// write the endpoints set here; it emits only command id and status.
		/// </summary>
		public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint)
		{
			SourceEndpoint = sourceEndpoint;
			DestinationEndpoint = destinationEndpoint;
			StatusResultId = DraneRenRemoteCmdResult.NoStatus;
		}

		/// <summary>
		/// Delegates to GetByteStream with this instance and returns its result unchanged.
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

			// Any exception while building or converting the document is swallowed, so a null
			// return means serialization failed and callers must check for it.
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
		/// cmd is stored before the comparison, so the check tests the incoming command. The
		/// X_STATUS integer is cast to the status enum without a range check, so any number, known
		/// or not, is accepted.
		/// </summary>
		protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
		{
			try
			{
				CommandId = cmd;
				if (CommandId == DraneRenRemoteCmd.IsConnectedToeNcounterServerReqCmd)
				{
					int Result = GetXmlValueInt(abstracts, X_STATUS);
					StatusResultId = (DraneRenRemoteCmdResult)Result;
				}
				else
					Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
			}
			catch
			{
				// Any exception thrown while reading gets the same Init call as a command
				// mismatch.
				Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
			}
		}
	}

	[Serializable]
	public class IsConnectedToeNcounterServerResp : BaseMessage<IsConnectedToeNcounterServerResp>
	{
		/// <summary>
		/// The response's answer. It stays false until Init or parsing sets it.
		/// </summary>
		public bool _isConnected;

		public IsConnectedToeNcounterServerResp()
			: base()
		{
			CommandId = DraneRenRemoteCmd.IsConnectedToeNcounterServerRespCmd;

			// default source & destination
			SourceEndpoint = ApplicationEndpoint.Unknown;
			DestinationEndpoint = ApplicationEndpoint.Unknown;

			_isConnected = false;
		}

		/// <summary>
		/// Unlike the request's Init, the caller supplies the status here, so a reply can carry a
		/// result code alongside the flag.
		/// </summary>
		public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, 
      DraneRenRemoteCmdResult statusResultId, bool isConencted)
		{
			SourceEndpoint = sourceEndpoint;
			DestinationEndpoint = destinationEndpoint;
			StatusResultId = statusResultId;
			_isConnected = isConencted;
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
				// The flag is written after command id and status.
				AddXmlElementLevel2(ref doc, ref node, X_ISCONNECTED, _isConnected);

				buffer = XmlDocument2ByteArray(doc);

			}
			catch
			{
				buffer = null;
			}


			return buffer;
		}


		/// <summary>
		/// Status and flag are read only when cmd equals the response command id. Any other id,
		/// including the request's, goes to the Init call with Fail.
		/// </summary>
		protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
		{
			try
			{
				CommandId = cmd;
				if (CommandId == DraneRenRemoteCmd.IsConnectedToeNcounterServerRespCmd)
				{
					int Result = GetXmlValueInt(abstracts, X_STATUS);

					StatusResultId = (DraneRenRemoteCmdResult)Result;
					_isConnected = GetXmlValueBool(abstracts, X_ISCONNECTED);
				}
				else
					Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
			}
			catch
			{
				// Covers failures from either the status or the flag read.
				Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
			}
		}
	}
}
