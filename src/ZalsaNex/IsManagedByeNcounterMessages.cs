/*
 * Carries a yes/no query and its answer, kept in _isManagedByeNcounter, as XML messages.
 * Constructors fix the command id per class and start the endpoints at Unknown. Init fills the
 * fields to send, and GetXml serializes command id, status and, in the response, the X_ISMANAGED
 * flag. InitfromXmlInternal applies received values only when the command id matches. Otherwise it
 * calls Init with Unknown endpoints and a Fail status.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Linq;

namespace ZalsaNex
{
	[Serializable]
	public class IsManagedByeNcounterReq : BaseMessage<IsManagedByeNcounterReq>
	{
    /// <summary>
    /// The command id is preset, so the request is correctly typed without any further call.
    /// </summary>
    public IsManagedByeNcounterReq(): base()
		{
			// default source & destination
			SourceEndpoint = ApplicationEndpoint.Unknown;
			DestinationEndpoint = ApplicationEndpoint.Unknown;
			//default command
			CommandId = DraneRenRemoteCmd.IsManagedByeNcounterReqCmd;
		}

		/// <summary>
		/// Resets the status to NoStatus. The endpoints stored here are not written into the XML by
		/// GetXml.
		/// </summary>
		public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint)
		{
			SourceEndpoint = sourceEndpoint;
			DestinationEndpoint = destinationEndpoint;
			StatusResultId = DraneRenRemoteCmdResult.NoStatus;
		}

		/// <summary>
		/// Delegates straight to GetByteStream.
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

			// An exception in building or converting yields null, so callers must check the
			// returned buffer.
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
		/// Records cmd, then reads X_STATUS only for the matching request id. The integer becomes
		/// the status enum without a range check.
		/// </summary>
		protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
		{
			try
			{
				CommandId = cmd;
				if (CommandId == DraneRenRemoteCmd.IsManagedByeNcounterReqCmd)
				{
					int Result = GetXmlValueInt(abstracts, X_STATUS);
					StatusResultId = (DraneRenRemoteCmdResult)Result;
				}
				else
					Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
			}
			catch
			{
				// Handles an exception from the status read the same way as a wrong command.
				Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
			}
		}
	}

	[Serializable]
	public class IsManagedByeNcounterResp : BaseMessage<IsManagedByeNcounterResp>
	{
		/// <summary>
		/// The answer in the response. It stays false until Init or parsing sets it.
		/// </summary>
		public bool _isManagedByeNcounter;

    public IsManagedByeNcounterResp(): base()
		{
			CommandId = DraneRenRemoteCmd.IsManagedByeNcounterRespCmd;

			// default source & destination
			SourceEndpoint = ApplicationEndpoint.Unknown;
			DestinationEndpoint = ApplicationEndpoint.Unknown;

			_isManagedByeNcounter = false;
		}

    /// <summary>
    /// The status is a parameter here, unlike the request, where Init always sets NoStatus.
    /// </summary>
    public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, 
      DraneRenRemoteCmdResult statusResultId, bool isManagedByeNcounter)
		{
			SourceEndpoint = sourceEndpoint;
			DestinationEndpoint = destinationEndpoint;
			StatusResultId = statusResultId;
			_isManagedByeNcounter = isManagedByeNcounter;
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
				// The flag follows command id and status in the document.
				AddXmlElementLevel2(ref doc, ref node, X_ISMANAGED, _isManagedByeNcounter);

				buffer = XmlDocument2ByteArray(doc);

			}
			catch
			{
				buffer = null;
			}


			return buffer;
		}


		/// <summary>
		/// Reads status and then the flag, but only when cmd is the response command id.
		/// </summary>
		protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
		{
			try
			{
				CommandId = cmd;
				if (CommandId == DraneRenRemoteCmd.IsManagedByeNcounterRespCmd)
				{
					int Result = GetXmlValueInt(abstracts, X_STATUS);

					StatusResultId = (DraneRenRemoteCmdResult)Result;
					_isManagedByeNcounter = GetXmlValueBool(abstracts, X_ISMANAGED);
				}
				else
					Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
			}
			catch
			{
				// Any exception from either read ends in the Fail initialization.
				Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
			}
		}
	}
}
