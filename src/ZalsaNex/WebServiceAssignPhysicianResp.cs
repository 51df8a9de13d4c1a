/*
 * Holds a reply parsed from JSON text with action, failed, error and success fields, keeping the
 * raw text in JSON. InitFromJSON fills the fields by hand: it lets MarkFieldBoundaries mark the
 * field breaks, strips quotes and braces, splits on newlines and matches each piece by its key
 * prefix. The error-report Init records an ErrorReportEnum, and SetTransactionID mirrors the id
 * into a public field.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;

namespace ZalsaNex
{
    [Serializable()]
    public class WebServiceAssignPhysicianResp : BaseMessage<WebServiceAssignPhysicianResp>
    {
        public WebServiceAssignPhysicianResp()
            : base()
        {
            base.CommandId = DraneRenRemoteCmd.WebServiceAssignPhysicianRespCmd;
            base.SourceEndpoint = ApplicationEndpoint.Unknown;
            base.DestinationEndpoint = ApplicationEndpoint.Unknown;
            TransactionID = ""; 
            Action = ""; 
            Failed = 0; 
            Error = ""; 
            Success = 0; 
            JSON = ""; 
            ErrorReport = ErrorReportEnum.None;
        }
        public override void SetTransactionID(string ID)
        {
            base.SetTransactionID(ID);
            TransactionID = ID;
        }
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
                         string action,
                         int failed,
                         string error,
                         int success,
                         string json)
        {
            base.SourceEndpoint = sourceEndpoint;
            base.DestinationEndpoint = destinationEndpoint;
            Action = action;
            Failed = failed;
            Error = error;
            Success = success;
            JSON = json;
        }
        /// <summary>
        /// Calls the base Init first, then sets the endpoints again and keeps errorReport in this
        /// class's own field.
        /// </summary>
        public override void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, ErrorReportEnum errorReport)
        {
            base.Init(sourceEndpoint, destinationEndpoint, errorReport);
            base.SourceEndpoint = sourceEndpoint;
            base.DestinationEndpoint = destinationEndpoint;
            ErrorReport = errorReport;
        }
        public override byte[] GetTransportByteStream()
        {
            return base.GetByteStream(this);
        }
        public override   bool InitFromJSON(string json)
        {
            base.InitFromJSON(json);
            //Sample code
            //{"action":"assign_provider","failed":0,"error":"","success":1,
            //"duration":0.05163907775282860}
            //Remove the "{"
            //Remove the "}"
            //Split at the quote-comma field boundaries to yield:
            //"action":"assign_provider"
            //"failed":0
            //"error":""
            //"success":1
            //"duration":0.05163907775282860

            bool succeeded = false;
            JSON = json;
            // Since the split below is on newline alone, only the field breaks that
            // MarkFieldBoundaries leaves as newlines separate the pieces.
            json = MarkFieldBoundaries(json);
            // Every quote is removed, including any inside values, so "success":1 becomes
            // success:1 and the prefix replace below leaves 1.
            json = json.Replace("\"", "");
            json = json.Replace("{", "");
            json = json.Replace("}", "");
            // String.Split always returns at least one element, so the check below passes for any
            // text, and the method returns true unless a conversion throws.
            string[] items = json.Split('\n');
            if (items != null && items.Length > 0)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    if (items[i].StartsWith("action"))
                    {
                        // Replace removes every occurrence of the key text, not just the prefix.
                        // Fields with other keys, such as duration, are ignored.
                        string action = items[i].Replace("action:", "");
                        Action = action;
                    }
                    else if (items[i].StartsWith("success"))
                    {
                        string success_str = items[i].Replace("success:", "");
                        // Convert.ToInt32 throws on non-numeric text such as a decimal. Nothing
                        // here catches it, so the exception reaches the caller.
                        Success = Convert.ToInt32(success_str);
                    }
                    else if (items[i].StartsWith("failed"))
                    {
                        string failed_str = items[i].Replace("failed:", "");
                        Failed = Convert.ToInt32(failed_str);
                    }
                    else if (items[i].StartsWith("error"))
                    {
                        string error = items[i].Replace("error:", "");
                        Error = error;
                    }
                }
                succeeded = true;
            }

            return succeeded;
        }
        public string TransactionID;
        public ErrorReportEnum ErrorReport;
        public string Action;
        public int Failed;
        public string Error;
        public int Success;
        public string JSON;
    }
}
