/*
 * Holds a web-service logout reply: a logout status, an error message and the raw JSON text.
 * Values come either from the five-argument Init or from InitFromJSON, which splits the reply into
 * lines and reads key:value pairs; the three-argument Init override stores only endpoints and an
 * ErrorReport. SetTransactionID mirrors the ID into the public TransactionID field, and
 * GetTransportByteStream serializes the object through the base class.
 */
using System;

namespace ZalsaNex
{
    [Serializable()]
    public class WebServiceLogoutResp : BaseMessage<WebServiceLogoutResp>
    {
        public string TransactionID;
        public ErrorReportEnum ErrorReport;

        public string LogoutStatus;
        public string ErrorMessage;

        public string JSON;

        #region Construction and Initialization

        //-----------------------------------------------------------------------
        public WebServiceLogoutResp()
        {
            CommandId = DraneRenRemoteCmd.WebServiceLogoutRespCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            TransactionID = "";
            LogoutStatus = "";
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
            string logoutStatus, string errorMessage, string json)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            LogoutStatus = logoutStatus;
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

            // Kept unaltered; only the local copy is rewritten below.
            JSON = json;
            json = MarkFieldBoundaries(json);
            // Removing every quote and brace turns a line such as "logout":"ok" into logout:ok
            // before it is split.
            json = json.Replace("\"", "");
            json = json.Replace("{", "");
            json = json.Replace("}", "");
            string[] items = json.Split(new char[] { '\n' });
            if (items != null && items.Length > 0)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    // Limit 2 splits only at the first colon, so a value that itself contains
                    // colons stays whole; a line with no colon gives one element and is skipped.
                    string[] subItem = items[i].Split(new char[] { ':' }, 2);
                    if (subItem != null && subItem.Length == 2)
                    {
                        // Keys are trimmed and lowercased, so " Logout " matches; values are
                        // trimmed but keep their case. Any other key is ignored, and a repeated
                        // key keeps its last value.
                        string key = subItem[0].Trim().ToLower();
                        string value = subItem[1].Trim();
                        if (key == "logout")
                        {
                            LogoutStatus = value;
                        }
                        else if (key == "error")
                        {
                            ErrorMessage = value;
                        }
                    }
                }
                // Split never returns an empty array, so the method returns true even when neither
                // key was found.
                success = true;
            }
            return success;

        }

        #endregion Construction and Initialization
    }
}
