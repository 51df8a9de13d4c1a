/*
 * Defines the request/response pair that asks about the running state of a given endpoint. The
 * endpoint of interest travels in _appEndpoint as an integer under X_ENDPOINT, apart from the
 * routing endpoints. The response adds _isRunning under X_ISRUNNING. Outgoing objects are filled
 * by Init and turned to XML by GetXml, which returns null on any exception. Incoming XML is
 * applied by InitfromXmlInternal only when the command id matches the class; otherwise the code
 * calls Init with Unknown endpoints and Fail.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Linq;

namespace ZalsaNex
{
	[Serializable]
	public class IsEndpointRunningReq : BaseMessage<IsEndpointRunningReq>
	{
		/// <summary>
		/// The endpoint the query is about. It starts as Unknown.
		/// </summary>
		public ApplicationEndpoint _appEndpoint;

		/// <summary>
		/// The command id and defaults are set here, so the object is consistent before Init.
		/// </summary>
		public IsEndpointRunningReq() : base()
		{
			// default source & destination
			SourceEndpoint = ApplicationEndpoint.Unknown;
			DestinationEndpoint = ApplicationEndpoint.Unknown;
			//default command
			CommandId = DraneRenRemoteCmd.IsEndpointRunningReqCmd;

			_appEndpoint = ApplicationEndpoint.Unknown;
		}

		/// <summary>
		/// Status is forced to NoStatus for an outgoing request. The source and destination set
		/// here are not written by GetXml.
		/// </summary>
		public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, 
      ApplicationEndpoint appEndpoint)
		{
			SourceEndpoint = sourceEndpoint;
			DestinationEndpoint = destinationEndpoint;
			_appEndpoint = appEndpoint;
			StatusResultId = DraneRenRemoteCmdResult.NoStatus;
		}

		/// <summary>
		/// Returns GetByteStream's result for this instance.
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

			// Swallows exceptions, so callers see a null buffer on failure.
			try
			{
				CreateInitialXml(ref doc, ref node);

				AddXmlElementLevel2(ref doc, ref node, X_COMMAND_ID, CommandId2Str());
				AddXmlElementLevel2(ref doc, ref node, X_STATUS, StatusResultId2Str());
				// Sent as the enum's integer, so both sides must share the same enum numbering.
				AddXmlElementLevel2(ref doc, ref node, X_ENDPOINT, (int)_appEndpoint);

				buffer = XmlDocument2ByteArray(doc);
			}
			catch
			{
				buffer = null;
			}
			return buffer;
		}


		/// <summary>
		/// The incoming command is assigned first. Only the matching request id reads status and
		/// endpoint, each cast to its enum without validation.
		/// </summary>
		protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
		{
			try
			{
				CommandId = cmd;
				if (CommandId == DraneRenRemoteCmd.IsEndpointRunningReqCmd)
				{
					int Result = GetXmlValueInt(abstracts, X_STATUS);
					StatusResultId = (DraneRenRemoteCmdResult)Result;
					_appEndpoint = (ApplicationEndpoint)GetXmlValueInt(abstracts, X_ENDPOINT);
				}
				else
					Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
			}
			catch
			{
				// Also triggered if the endpoint read fails after status was set.
				Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
			}
		}
	}

	[Serializable]
	public class IsEndpointRunningResp : BaseMessage<IsEndpointRunningResp>
	{
		/// <summary>
		/// The running answer. It defaults to false.
		/// </summary>
		public bool _isRunning;
		/// <summary>
		/// Identifies the endpoint the answer concerns.
		/// </summary>
		public ApplicationEndpoint _appEndpoint;

		public IsEndpointRunningResp()
      : base()
		{
			CommandId = DraneRenRemoteCmd.IsEndpointRunningRespCmd;

			// default source & destination
			SourceEndpoint = ApplicationEndpoint.Unknown;
			DestinationEndpoint = ApplicationEndpoint.Unknown;

			_isRunning = false;
			_appEndpoint = ApplicationEndpoint.Unknown;
		}

		/// <summary>
		/// Fills every response field, with the status chosen by the caller.
		/// </summary>
		public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, 
      DraneRenRemoteCmdResult statusResultId, ApplicationEndpoint appEndpoint, bool isRunning)
		{
			SourceEndpoint = sourceEndpoint;
			DestinationEndpoint = destinationEndpoint;
			StatusResultId = statusResultId;
			_appEndpoint = appEndpoint;
			_isRunning = isRunning;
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
				AddXmlElementLevel2(ref doc, ref node, X_ENDPOINT, (int)_appEndpoint);
				// The flag is written last, after the endpoint.
				AddXmlElementLevel2(ref doc, ref node, X_ISRUNNING, _isRunning);

				buffer = XmlDocument2ByteArray(doc);

			}
			catch
			{
				buffer = null;
			}


			return buffer;
		}


		/// <summary>
		/// The order is status, endpoint, then flag, and it applies only to the response command
		/// id.
		/// </summary>
		protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
		{
			try
			{
				CommandId = cmd;
				if (CommandId == DraneRenRemoteCmd.IsEndpointRunningRespCmd)
				{
					int Result = GetXmlValueInt(abstracts, X_STATUS);

					StatusResultId = (DraneRenRemoteCmdResult)Result;
					_appEndpoint = (ApplicationEndpoint)GetXmlValueInt(abstracts, X_ENDPOINT);
					_isRunning = GetXmlValueBool(abstracts, X_ISRUNNING);
				}
				else
					Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
			}
			catch
			{
				// Any exception in those reads results in the Fail initialization.
				Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
			}
		}
	}
}
