/*
 * Holds a request with a patient identifier, a physician identifier and a transaction id, all
 * strings. Init sets the endpoints and identifiers and resets the status to NoStatus.
 * SetTransactionID passes the id to the base and also copies it into a public field.
 * GetTransportByteStream serializes the object through the base byte stream.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;

namespace ZalsaNex
{
    [Serializable()]
    public class WebServiceAssignPhysicianReq : BaseMessage<WebServiceAssignPhysicianReq>
    {
        public WebServiceAssignPhysicianReq() : base()
        {
            base.CommandId = DraneRenRemoteCmd.WebServiceAssignPhysicianReqCmd;
            base.SourceEndpoint = ApplicationEndpoint.Unknown;
            base.DestinationEndpoint = ApplicationEndpoint.Unknown;
            TransactionID = ""; 
            PatientDBID = ""; 
            PhysicianDBID = ""; 
        }
        /// <summary>
        /// The base call comes first; the id is then mirrored in TransactionID so it can be read as
        /// a field of this object.
        /// </summary>
        public override void SetTransactionID(string ID)
        {
            base.SetTransactionID(ID);
            TransactionID = ID;
        }
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
                        string patientDBID, string physicianDBID)
        {
            base.SourceEndpoint = sourceEndpoint;
            base.DestinationEndpoint = destinationEndpoint;
            PatientDBID = patientDBID;
            PhysicianDBID = physicianDBID;
            base.StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }
        public override byte[] GetTransportByteStream()
        {
            return base.GetByteStream(this);
        }
        public string TransactionID;
        public string PatientDBID;
        public string PhysicianDBID;
    }
}
