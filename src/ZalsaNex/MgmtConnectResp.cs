namespace ZalsaNex
{
    using System;

    /// <summary>
    /// The MgmtConnectResp messages are never processed by anyone in the CommandService
    /// and are returned back to the peer that sent the MgmtConnectReq message.
    /// the message simply lets the peer process know that we received the request message and will
    /// continue to process it.
    /// 
    /// Information contained in the MgmtConnectResponse message:
    ///     CommandId = MgmtConnectRespCmd;
    ///     StatusResult = CmdSuccess;
    ///     SourceEndPoint = MgmtConnectReq.DestinationEndpoint
    ///     DestinationEndPoint = MgmtConnectReq.SourceEndPoint
    /// 
    /// </summary>
    [Serializable]
    public class MgmtConnectResp : BaseMessage<MgmtConnectResp>
    {
        public bool IsConnected;
        ///----------------------------------------------------------------------
        //////////////////////////     CONSTRUCTORS     ////////////////////////
        ///----------------------------------------------------------------------
        public MgmtConnectResp() : base()
        {
            CommandId = DraneRenRemoteCmd.MgmtConnectRespCmd;
            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
            // IsConnected is false until Init sets it, so a response built without Init reports
            // not connected.
            IsConnected = false; //Default
        }

        /// <summary>
        /// Per the class summary, callers pass the request's destination as source and its source
        /// as destination. The status is supplied here too.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
                         DraneRenRemoteCmdResult statusResultId, bool isConnected)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            StatusResultId = statusResultId;
            IsConnected = isConnected;
        }


        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

     
    }
}
