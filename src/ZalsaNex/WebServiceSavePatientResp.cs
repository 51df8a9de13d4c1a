/*
 * Holds a web-service reply to a save-patient request: integer Success and Failed values, the
 * patient's database ID as text, an error message and the raw JSON. InitFromJSON strips quotes and
 * braces, splits the reply into lines and reads key:value pairs, converting success and failed to
 * integers; the seven-argument Init sets the same fields directly. The three-argument Init
 * override stores endpoints and ErrorReport, SetTransactionID mirrors the ID, and
 * GetTransportByteStream serializes the object through the base class.
 */
using System;

namespace ZalsaNex
{
    [Serializable()]
    public class WebServiceSavePatientResp : BaseMessage<WebServiceSavePatientResp>
    {
        public string TransactionID;
        public ErrorReportEnum ErrorReport;

        public int Success;
        public string PatientDBID;
        public string Error;
        public int Failed;

        public string JSON;

        #region Construction and Initialization

        //-----------------------------------------------------------------------
        public WebServiceSavePatientResp()
        {
            CommandId = DraneRenRemoteCmd.WebServiceSavePatientRespCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            TransactionID = "";
            Success = 0;
            PatientDBID = "";
            Error = "";
            Failed = 0;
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
            int success, string patDBID, string error, int failed, string json)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            Success = success;
            PatientDBID = patDBID;
            Error = error;
            Failed = failed;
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

            // Keeps the reply text before quotes and braces are removed.
            JSON = json;
            json = MarkFieldBoundaries(json);
            json = json.Replace("\"", "");
            json = json.Replace("{", "");
            json = json.Replace("}", "");
            string[] items = json.Split(new char[] { '\n' });
            if (items != null && items.Length > 0)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    // Splitting only at the first colon keeps any colons inside a value; lines
                    // without a colon are skipped.
                    string[] subItem = items[i].Split(new char[] { ':' }, 2);
                    if (subItem != null && subItem.Length == 2)
                    {
                        // Trimmed, lowercased keys mean "patientDBID" matches "patientdbid";
                        // unlisted keys are ignored and a repeated key keeps its last value.
                        string key = subItem[0].Trim().ToLower();
                        string value = subItem[1].Trim();
                        if (key == "success")
                        {
                            // "1" gives 1, but Convert.ToInt32 throws FormatException on
                            // non-numeric or empty text such as "true" or "", and the exception
                            // leaves InitFromJSON with the fields set so far kept.
                            Success = Convert.ToInt32(value);
                        }
                        else if (key == "patientdbid")
                        {
                            PatientDBID = value;
                        }
                        else if (key == "error")
                        {
                            Error = value;
                        }
                        else if (key == "failed")
                        {
                            // Same conversion as Success, with the same exception on non-numeric
                            // text.
                            Failed = Convert.ToInt32(value);
                        }
                    }
                }
                // Reached whenever no conversion throws, since Split never returns an empty array.
                success = true;
            }
            return success;

        }

        #endregion Construction and Initialization
    }
}
