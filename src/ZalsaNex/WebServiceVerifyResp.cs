/*
 * Holds a web-service verify reply: a status taken from the reply's authorization key, an error
 * message and the raw JSON. InitFromJSON strips quotes and braces, splits the text into lines and
 * reads key:value pairs; the five-argument Init sets the same fields directly, while the
 * three-argument override stores only endpoints and ErrorReport. SetTransactionID mirrors the ID
 * and GetTransportByteStream serializes through the base class.
 */
using System;

namespace ZalsaNex
{
    [Serializable()]
    public class WebServiceVerifyResp : BaseMessage<WebServiceVerifyResp>
    {
        public string TransactionID;
        public ErrorReportEnum ErrorReport;

        public string VerifyStatus;
        public string ErrorMessage;

        public string JSON;

        #region Construction and Initialization

        //-----------------------------------------------------------------------
        public WebServiceVerifyResp()
        {
            CommandId = DraneRenRemoteCmd.WebServiceVerifyRespCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            TransactionID = "";
            VerifyStatus = "";
            ErrorMessage = "";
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
            string verifyStatus, string errorMessage, string json)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            VerifyStatus = verifyStatus;
            ErrorMessage = errorMessage;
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

            // Saved before the local copy is rewritten, so it holds the reply as received.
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
                    // Limit 2 splits at the first colon only, so a value such as a time keeps its
                    // colons; single-element lines are skipped.
                    string[] subItem = items[i].Split(new char[] { ':' }, 2);
                    if (subItem != null && subItem.Length == 2)
                    {
                        string key = subItem[0].Trim().ToLower();
                        string value = subItem[1].Trim();
                        // The reply's key is authorization, not verify; after trimming and
                        // lowercasing, "Authorization" also matches and fills VerifyStatus.
                        if (key == "authorization")
                        {
                            VerifyStatus = value;
                        }
                        else if (key == "error")
                        {
                            // Other keys are ignored; a repeated key keeps its last value.
                            ErrorMessage = value;
                        }
                    }
                }
                // Split never returns an empty array, so true is returned even when no key
                // matched.
                success = true;
            }
            return success;

        }

        #endregion Construction and Initialization
    }
}
