/*
 * Holds a web-service login reply as a serializable BaseMessage: login status, user, profile,
 * institution, token, error text, three CONi values and the raw JSON text. The fields are filled
 * either directly through the twelve-argument Init or by parsing a reply with InitFromJSON, and
 * GetTransportByteStream turns the object into bytes through the base class's GetByteStream.
 * SetTransactionID passes the ID to the base class and keeps the public TransactionID field equal
 * to it. Every string starts as an empty string, so on a new object a field the reply does not
 * mention stays empty rather than null.
 */
using System;

namespace ZalsaNex
{
    [Serializable()]
    public class WebServiceLoginResp : BaseMessage<WebServiceLoginResp>
    {
        public string TransactionID;
        /// <summary>
        /// Set only by the three-argument Init override; starts as ErrorReportEnum.None.
        /// </summary>
        public ErrorReportEnum ErrorReport;

        public string LoginStatus;
        public string UserName;
        public string Profile;
        public string InstitutionName;
        public string Token;
        public string ErrorMessage;
        public string CONiLogin;
        public string CONiLogout;
        public string CONiView;

        /// <summary>
        /// Raw reply text as InitFromJSON received it, kept before quotes and braces are stripped.
        /// </summary>
        public string JSON;

        #region Construction and Initialization

        //-----------------------------------------------------------------------
        public WebServiceLoginResp()
        {
            CommandId = DraneRenRemoteCmd.WebServiceLoginRespCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            TransactionID = "";
            LoginStatus = "";
            UserName = "";
            Profile = "";
            InstitutionName = "";
            Token = "";
            ErrorMessage = "";
            CONiLogin = "";
            CONiLogout = "";
            CONiView = "";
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
            string loginStatus, string userName, string profile, string institutionName, string token, string errorMessage,
            string conilogin, string conilogout, string coniview, string json)
        {
            // Assigns every reply field but leaves ErrorReport and TransactionID as they are;
            // arguments are stored as given, null included.
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            LoginStatus = loginStatus;
            UserName = userName;
            Profile = profile;
            InstitutionName = institutionName;
            Token = token;
            ErrorMessage = errorMessage;
            CONiLogin = conilogin;
            CONiLogout = conilogout;
            CONiView = coniview;
            JSON = json;
        }

        //-----------------------------------------------------------------------
        public override void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, ErrorReportEnum errorReport)
        {
            // The base class receives the same three values, then the endpoints and ErrorReport
            // are also stored on this object.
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
            // The split on '\n' below treats each line of MarkFieldBoundaries' result as one
            // field.
            json = MarkFieldBoundaries(json);
            // Every quote and brace is removed from the whole text, values included, so an item
            // like "token":"abc" becomes token:abc.
            json = json.Replace("\"", "");
            json = json.Replace("{", "");
            json = json.Replace("}", "");
            string[] items = json.Split(new char[] { '\n' });
            // String.Split always returns at least one element, so this branch is always taken and
            // the method returns true.
            if (items != null && items.Length > 0)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    // Keys are matched with case-sensitive StartsWith on the untrimmed line, so a
                    // line with leading spaces or a capitalised key sets nothing, and lines with
                    // any other prefix are ignored.
                    if (items[i].StartsWith("login"))
                    {
                        // Replace removes every occurrence of "login:", not just the prefix, and
                        // the value is not trimmed: "login: ok" yields " ok".
                        string loginStatus = items[i].Replace("login:", "");
                        LoginStatus = loginStatus; 
                    }
                    else if (items[i].StartsWith("user"))
                    {
                        string userName = items[i].Replace("user:", "");
                        UserName = userName;
                    }
                    else if (items[i].StartsWith("profile"))
                    {
                        string profile = items[i].Replace("profile:", "");
                        Profile = profile;
                    }
                    else if (items[i].StartsWith("institution"))
                    {
                        string institution = items[i].Replace("institution:", "");
                        InstitutionName = institution;
                    }
                    else if (items[i].StartsWith("token"))
                    {
                        string token = items[i].Replace("token:", "");
                        Token = token;
                    }
                    else if (items[i].StartsWith("error"))
                    {
                        string err = items[i].Replace("error:", "");
                        // A later line with the same prefix overwrites an earlier value.
                        ErrorMessage = err;
                    }
                    else if (items[i].StartsWith("conilogin"))
                    {
                        string conilogin = items[i].Replace("conilogin:", "");
                        CONiLogin = conilogin;
                    }
                    else if (items[i].StartsWith("conilogout"))
                    {
                        string conilogout = items[i].Replace("conilogout:", "");
                        CONiLogout = conilogout;
                    }
                    else if (items[i].StartsWith("coniview"))
                    {
                        string coniview = items[i].Replace("coniview:", "");
                        CONiView = coniview;
                    }
                }
                success = true;
            }
            return success;

        }
        #endregion Construction and Initialization
    }
}
