/*
 * Builds a request message for the physicians of one patient, identified by the integer
 * PatientDBID. Init sets the endpoints and patient ID and resets StatusResultId to NoStatus;
 * SetTransactionID mirrors the ID into TransactionID; GetTransportByteStream serializes through
 * the base GetByteStream.
 */
using System;

namespace ZalsaNex
{
    [Serializable()]
    public class WebServicePatientPhysiciansReq : BaseMessage<WebServicePatientPhysiciansReq>
    {
        public string TransactionID;
        public int PatientDBID;

        #region Construction and Initialization

        //-----------------------------------------------------------------------
        public WebServicePatientPhysiciansReq()
        {
            // Marks this message as the patient-physicians request command.
            CommandId = DraneRenRemoteCmd.WebServicePatientPhysiciansReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            TransactionID = "";
            // 0 stays in the message if Init is never called.
            PatientDBID = 0;
        }

        //-----------------------------------------------------------------------
        public override void SetTransactionID(string ID)
        {
            base.SetTransactionID(ID);
            TransactionID = ID;
        }

        //-----------------------------------------------------------------------
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, int patientDBID)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            PatientDBID = patientDBID;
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
