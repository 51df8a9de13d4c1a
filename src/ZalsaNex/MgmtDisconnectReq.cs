namespace ZalsaNex
{
    using System;

    /// <summary>
    /// The MgmtDisconnectReq messages are sent from a non-Mgmt component to the Mgmt.
    /// the message request NetworkMgr to join all threads created by it and stop
    /// the CP3D Session Manager server gracefully.
    /// </summary>
    [Serializable]
    public class MgmtDisconnectReq : BaseMessage<MgmtDisconnectReq>
    {
        ///----------------------------------------------------------------------
        //////////////////////////     CONSTRUCTORS     ////////////////////////
        ///----------------------------------------------------------------------
        public MgmtDisconnectReq() : base()
        {
            // This request has no payload: only command id, endpoints and status.
            CommandId = DraneRenRemoteCmd.MgmtDisconnectReqCmd;
            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;

            // A request has no result yet, so Init resets the status to NoStatus.
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

     }
}
