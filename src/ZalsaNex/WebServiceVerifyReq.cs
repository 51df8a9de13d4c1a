/*
 * Builds a verify request message that carries one token string. Init sets the endpoints and token
 * and resets StatusResultId to NoStatus; SetTransactionID copies the ID into the public
 * TransactionID field after the base call; GetTransportByteStream serializes the object through
 * the base GetByteStream.
 */
using System;

namespace ZalsaNex
{
    [Serializable()]
    public class WebServiceVerifyReq : BaseMessage<WebServiceVerifyReq>
    {
        public string TransactionID;
        public string Token;

        #region Construction and Initialization

        //-----------------------------------------------------------------------
        public WebServiceVerifyReq()
        {
            CommandId = DraneRenRemoteCmd.WebServiceVerifyReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            TransactionID = "";
            Token = "";
        }

        //-----------------------------------------------------------------------
        public override void SetTransactionID(string ID)
        {
            base.SetTransactionID(ID);
            TransactionID = ID;
        }



        //-----------------------------------------------------------------------
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, string token)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            // Stored as given; the constructor's empty string remains if Init is never called.
            Token = token;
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
