/*
 * Builds a logout request message that carries only endpoints and a transaction ID. Init sets
 * source and destination and resets StatusResultId to NoStatus; SetTransactionID copies the ID
 * into the public TransactionID field after passing it to the base class; GetTransportByteStream
 * serializes the object through the base GetByteStream.
 */
using System;

namespace ZalsaNex
{
    [Serializable()]
    public class WebServiceLogoutReq : BaseMessage<WebServiceLogoutReq>
    {
        public string TransactionID;

        #region Construction and Initialization

        //-----------------------------------------------------------------------
        public WebServiceLogoutReq()
        {
            // CommandId marks this message as the logout request command.
            CommandId = DraneRenRemoteCmd.WebServiceLogoutReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            TransactionID = "";
        }

        //-----------------------------------------------------------------------
        public override void SetTransactionID(string ID)
        {
            base.SetTransactionID(ID);
            TransactionID = ID;
        }

        //-----------------------------------------------------------------------
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        //-----------------------------------------------------------------------
        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }
        #endregion Construction and Initialization
    }
}
