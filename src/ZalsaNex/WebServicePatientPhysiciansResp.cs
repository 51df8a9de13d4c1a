/*
 * Holds a web-service reply that lists a patient's physicians, or an error text, together with the
 * raw JSON. InitFromJSON recognises three shapes after quotes are stripped: an empty physicians
 * array, an error object, and a physicians array of records, each parsed into a
 * WSPatientPhysicians with its PhysicianID and FullName. The five-argument Init sets the list and
 * error directly, the three-argument override sets only endpoints and ErrorReport, and
 * GetTransportByteStream serializes the object through the base class.
 */
using System;
using System.Collections.Generic;

namespace ZalsaNex
{
    [Serializable()]
    public class WebServicePatientPhysiciansResp : BaseMessage<WebServicePatientPhysiciansResp>
    {
        public string TransactionID;
        public ErrorReportEnum ErrorReport;

        /// <summary>
        /// Created empty by the constructor; Init replaces it with the caller's list itself, and
        /// InitFromJSON appends to whatever list is held.
        /// </summary>
        public List<WSPatientPhysicians> PatientPhysicians;
        public string error;

        public string JSON;

        #region Construction and Initialization

        //-----------------------------------------------------------------------
        public WebServicePatientPhysiciansResp()
        {
            CommandId = DraneRenRemoteCmd.WebServicePatientPhysiciansRespCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            TransactionID = "";
            PatientPhysicians = new List<WSPatientPhysicians>();
            error = "";
            JSON = "";
            ErrorReport = ErrorReportEnum.None;
        }

        //-----------------------------------------------------------------------
        public override void SetTransactionID(string ID)
        {
            base.SetTransactionID(ID);
            TransactionID = ID;
        }

        //-----------------------------------------------------------------------
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            List<WSPatientPhysicians> patientPhysicians, string err, string json)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            PatientPhysicians = patientPhysicians;
            error = err;
            JSON = json;
        }

        //-----------------------------------------------------------------------
        public override void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, ErrorReportEnum errorReport)
        {
            base.Init(sourceEndpoint, destinationEndpoint, errorReport);

            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            ErrorReport = errorReport;
        }

        //-----------------------------------------------------------------------
        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        //-----------------------------------------------------------------------
        public override bool InitFromJSON(string json)
        {
            base.InitFromJSON(json);
            bool success = false;

            JSON = json;

            json = MarkFieldBoundaries(json);
            json = json.Replace("\"", "");
            // An empty array returns true straight away and leaves the list and error untouched.
            if (json.StartsWith("{physicians:[]"))
            {
                return true;
            }
            // For an error reply, braces are stripped and the text is split at the first colon;
            // the value is trimmed and lowercased, and success stays false, so the method returns
            // false even after reading the error.
            if (json.StartsWith("{error"))
            {
                string newStr = json.Replace("{", "").Replace("}", "");
                string[] subItems = newStr.Split(new char[] { ':' }, 2);
                if (subItems != null && subItems.Length == 2)
                {
                    string key = subItems[0].Trim().ToLower();
                    string value = subItems[1].Trim().ToLower();
                    if (key == "error")
                    {
                        error = value;
                    }
                }
            }
            else if (json.StartsWith("{physicians:[{"))
            {
                // Element 1 is the text after the first '[' up to any next '['; dropping "]}" and
                // splitting on '}' gives one piece per record, e.g. "{a},{b}]}" becomes "{a",
                // ",{b" and a trailing empty piece.
                string[] secondSplit = json.Split(new char[] { '[' });
                string[] thirdSplit = secondSplit[1].Replace("]}", "").Split(new char[] { '}' });
                if (thirdSplit != null && thirdSplit.Length > 0)
                {
                    for (int i = 0; i < thirdSplit.Length; i++)
                    {
                        // Skips the empty piece left after the last record's closing brace.
                        if (!string.IsNullOrEmpty(thirdSplit[i]))
                        {
                            WSPatientPhysicians physician;
                            // Removing '{' and the leading comma leaves the record's fields, which
                            // are then split one per line on '\n'.
                            string oneRecord = thirdSplit[i].Replace("{", "").TrimStart(',');
                            string[] subItems = oneRecord.Split(new char[] { '\n' });
                            if (subItems != null && subItems.Length > 0)
                            {
                                physician = new WSPatientPhysicians();
                                for (int j = 0; j < subItems.Length; j++)
                                {
                                    string[] itemPair = subItems[j].Split(new char[] { ':' }, 2);
                                    if (itemPair != null && itemPair.Length == 2)
                                    {
                                        // Keys are trimmed and lowercased so physicianID matches
                                        // "physicianid"; values keep their case, and other keys
                                        // are ignored.
                                        string key = itemPair[0].Trim().ToLower();
                                        string value = itemPair[1].Trim();
                                        if (key == "physicianid")
                                        {
                                            physician.PhysicianID = value;
                                        }
                                        else if (key == "physicianname")
                                        {
                                            physician.FullName = value;
                                        }
                                    }
                                }
                                // Every non-empty piece adds a physician, even when neither key
                                // matched.
                                PatientPhysicians.Add(physician);
                            }
                        }
                    }
                    // Set whenever the array branch runs, since Split never returns an empty
                    // array.
                    success = true;
                }
            }
            return success;

        }

        #endregion Construction and Initialization
    }
}
