/*
 * Builds a request to save one patient's record: five mandatory fields and seventeen optional
 * ones, all strings. Init takes the mandatory values positionally and the rest as optional
 * parameters defaulting to empty, and resets StatusResultId to NoStatus. GetURL turns the fields
 * into a URL-encoded query string for the web service, and GetTransportByteStream serializes the
 * whole object through the base class. SetTransactionID mirrors the ID into the public
 * TransactionID field.
 */
using System;
using System.Net;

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
        /// <summary>
        /// Mirrors the value given to SetTransactionID.
        /// </summary>
        public string TransactionID;

        public string PatientID;
        public string LastName;
        /// <summary>
        /// Lower-case first letter, unlike its sibling fields; Init's firstname argument and
        /// GetURL's firstName key both use it.
        /// </summary>
        public string firstName;
        public string Sex;
        public string DOB;

        /// <summary>
        /// Text here, not an int as in the physicians request; GetURL sends it only when non-empty.
        /// </summary>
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
            // Every field starts empty, so GetURL sends the five mandatory keys with empty values
            // and no optional key until Init or direct assignment fills them.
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
            // Arguments are stored as given; an optional argument passed as null or left at its
            // default is later omitted by GetURL.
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
            // The five mandatory keys are always written, in this order, even when empty; each
            // value goes through WebUtility.UrlEncode, so a space becomes '+' and '&' becomes %26,
            // keeping values from splitting the query. Example: PatientID "7", LastName "A B",
            // firstName "C", Sex "F", DOB "x" gives
            // patientID=7&lastName=A+B&firstName=C&sex=F&dob=x.
            string req = "patientID=" + WebUtility.UrlEncode(PatientID) + "&lastName=" + WebUtility.UrlEncode(LastName) +
                "&firstName=" + WebUtility.UrlEncode(firstName) + "&sex=" + WebUtility.UrlEncode(Sex) + "&dob=" + WebUtility.UrlEncode(DOB);
            // Each optional field is appended as &key=value only when it is neither null nor
            // empty, so an empty string never reaches the service for these keys.
            if (!string.IsNullOrEmpty(PatientDBID))
            {
                req += "&patientDBID=" + WebUtility.UrlEncode(PatientDBID);
            }
            if (!string.IsNullOrEmpty(OtherID))
            {
                req += "&otherID=" + WebUtility.UrlEncode(OtherID);
            }
            if (!string.IsNullOrEmpty(Address1))
            {
                req += "&address1=" + WebUtility.UrlEncode(Address1);
            }
            if (!string.IsNullOrEmpty(Address2))
            {
                req += "&address2=" + WebUtility.UrlEncode(Address2);
            }
            if (!string.IsNullOrEmpty(ZipCode))
            {
                req += "&zipCode=" + WebUtility.UrlEncode(ZipCode);
            }
            if (!string.IsNullOrEmpty(City))
            {
                // With only PatientID "7", LastName "A B" and City "Z" set, the result is
                // patientID=7&lastName=A+B&firstName=&sex=&dob=&city=Z.
                req += "&city=" + WebUtility.UrlEncode(City);
            }
            if (!string.IsNullOrEmpty(State))
            {
                req += "&state=" + WebUtility.UrlEncode(State);
            }
            if (!string.IsNullOrEmpty(Country))
            {
                req += "&country=" + WebUtility.UrlEncode(Country);
            }
            if (!string.IsNullOrEmpty(Email))
            {
                req += "&email=" + WebUtility.UrlEncode(Email);
            }
            if (!string.IsNullOrEmpty(Phone))
            {
                req += "&phone=" + WebUtility.UrlEncode(Phone);
            }
            if (!string.IsNullOrEmpty(Height))
            {
                req += "&height=" + WebUtility.UrlEncode(Height);
            }
            if (!string.IsNullOrEmpty(Weight))
            {
                req += "&weight=" + WebUtility.UrlEncode(Weight);
            }
            if (!string.IsNullOrEmpty(BloodType))
            {
                req += "&bloodType=" + WebUtility.UrlEncode(BloodType);
            }
            if (!string.IsNullOrEmpty(BloodRH))
            {
                // Query keys are camelCase and differ from the field names, e.g. PatientDBID is
                // sent as patientDBID and BloodRH as bloodRh.
                req += "&bloodRh=" + WebUtility.UrlEncode(BloodRH);
            }
            if (!string.IsNullOrEmpty(Allergies))
            {
                req += "&allergies=" + WebUtility.UrlEncode(Allergies);
            }
            if (!string.IsNullOrEmpty(Alerts))
            {
                req += "&alerts=" + WebUtility.UrlEncode(Alerts);
            }
            if (!string.IsNullOrEmpty(SSN))
            {
                req += "&ssn=" + WebUtility.UrlEncode(SSN);
            }
            // The result has no leading '?' and no host or path; it is only the parameter list.
            return req;
        }
    }
}
