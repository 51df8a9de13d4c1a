using System;

namespace ZalsaNex
{
    /*
     * 
     *   patientID, lastName, firstName, sex, dob are mandatory fields 
     * 
     */

    [Serializable()]
    public class WebServiceSavePatientReq : BaseMessage<WebServiceSavePatientReq>
    {
        public string TransactionID;

        public string PatientID;
        public string LastName;
        public string firstName;
        public string Sex;
        public string DOB;

        public string PatientDBID;
        public string OtherID;
        public string Address1;
        public string Address2;
        public string ZipCode;
        public string City;
        public string State;
        public string Country;
        public string Email;
        public string Phone;
        public string Height;
        public string Weight;
        public string BloodType;
        public string BloodRH;
        public string Allergies;
        public string Alerts;
        public string SSN;

        #region Construction and Initialization

        //-----------------------------------------------------------------------
        public WebServiceSavePatientReq()
        {
            CommandId = DraneRenRemoteCmd.WebServiceSavePatientReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            TransactionID = "";
            PatientID = "";
            LastName = "";
            firstName = "";
            Sex = "";
            DOB = "";
            PatientDBID = "";
            OtherID = "";
            Address1 = "";
            Address2 = "";
            ZipCode = "";
            City = "";
            State = "";
            Country = "";
            Email = "";
            Phone = "";
            Height = "";
            Weight = "";
            BloodType = "";
            BloodRH = "";
            Allergies = "";
            Alerts = "";
            SSN = "";
        }

        //-----------------------------------------------------------------------
        public override void SetTransactionID(string ID)
        {
            base.SetTransactionID(ID);
            TransactionID = ID;
        }

        //-----------------------------------------------------------------------
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            string patientid, string lastname, string firstname, string sex, string dob,
            string patientdbid = "", string otherid = "", string address1 = "", string address2 = "",
            string zipcode = "", string city = "", string state = "", string country = "",
            string email = "", string phone = "",string height = "", string weight = "",
            string bloodtype = "", string bloodrh = "", string allergies = "", string alerts = "",
            string ssn = "")
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            PatientID = patientid;
            LastName = lastname;
            firstName = firstname;
            Sex = sex;
            DOB = dob; 
            PatientDBID = patientdbid;
            OtherID = otherid;
            Address1 = address1;
            Address2 = address2;
            ZipCode = zipcode;
            City = city;
            State = state;
            Country = country;
            Email = email;
            Phone = phone;
            Height = height;
            Weight = weight;
            BloodType = bloodtype;
            BloodRH = bloodrh;
            Allergies = allergies;
            Alerts = alerts;
            SSN = ssn;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        //-----------------------------------------------------------------------
        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }
        #endregion Construction and Initialization

        //-----------------------------------------------------------------------
        public string GetURL()
        {
            string req = "patientID=" + PatientID + "&lastName=" + LastName +
                "&firstName=" + firstName + "&sex=" + Sex + "&dob=" + DOB;
            if (!string.IsNullOrEmpty(PatientDBID))
            {
                req += "&patientDBID=" + PatientDBID;
            }
            if (!string.IsNullOrEmpty(OtherID))
            {
                req += "&otherID=" + OtherID;
            }
            if (!string.IsNullOrEmpty(Address1))
            {
                req += "&address1=" + Address1;
            }
            if (!string.IsNullOrEmpty(Address2))
            {
                req += "&address2=" + Address2;
            }
            if (!string.IsNullOrEmpty(ZipCode))
            {
                req += "&zipCode=" + ZipCode;
            }
            if (!string.IsNullOrEmpty(City))
            {
                req += "&city=" + City;
            }
            if (!string.IsNullOrEmpty(State))
            {
                req += "&state=" + State;
            }
            if (!string.IsNullOrEmpty(Country))
            {
                req += "&country=" + Country;
            }
            if (!string.IsNullOrEmpty(Email))
            {
                req += "&email=" + Email;
            }
            if (!string.IsNullOrEmpty(Phone))
            {
                req += "&phone=" + Phone;
            }
            if (!string.IsNullOrEmpty(Height))
            {
                req += "&height=" + Height;
            }
            if (!string.IsNullOrEmpty(Weight))
            {
                req += "&weight=" + Weight;
            }
            if (!string.IsNullOrEmpty(BloodType))
            {
                req += "&bloodType=" + BloodType;
            }
            if (!string.IsNullOrEmpty(BloodRH))
            {
                req += "&bloodRh=" + BloodRH;
            }
            if (!string.IsNullOrEmpty(Allergies))
            {
                req += "&allergies=" + Allergies;
            }
            if (!string.IsNullOrEmpty(Alerts))
            {
                req += "&alerts=" + Alerts;
            }
            if (!string.IsNullOrEmpty(SSN))
            {
                req += "&ssn=" + SSN;
            }
            return req;
        }
    }
}
