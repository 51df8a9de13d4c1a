/*
 * Holds a login reply: a status, a session token, a numeric failure reason and the user's profile,
 * user, institution and group details. Init fills every field at once, GetXml writes each as a
 * named child element after the command ID, and InitfromXmlInternal reads them back by name from a
 * parsed element, so both methods must use matching element names. Fields left unset keep
 * constructor defaults such as Guid.Empty for the token and -1 for InstPk.
 */
namespace ZalsaNex
{
    using System;
    using System.Xml;
    using System.Xml.Linq;

    /// <summary>
    /// The LoginResp message contains the session credentials used when authenticating this source
    /// of commands.
    /// Information contained in the LoginResp message:
    ///     1. SourceEndPoint
    ///     2. DestinationEndPoint
    ///     3. CommandId
    ///     4. StatusResult
    ///     5. Session Token
    /// </summary>
    [Serializable]
    public class LoginResp : BaseMessage<LoginResp>
    {
        /// <summary>
        /// Guid.Empty until Init or parsing supplies a token; GetXml sends it in Guid's default
        /// hyphenated string form.
        /// </summary>
        public Guid		            _SessionToken;
        public LoginFailureEnum     _failureStatus;
        /// <summary>
        /// Written with a decimal overload of AddXmlElementLevel2, while UserPk is written as a
        /// string; both are read back with GetXmlValueDecimal.
        /// </summary>
        public decimal              pacsUserProfilePk;
        /// <summary>
        /// The constructor does not set this, so it stays at decimal's default of 0 until Init or
        /// parsing assigns it.
        /// </summary>
        public decimal              UserPk;
        public String               institutionName;
        public String               UserName;
        public String               UserGroupName;
        /// <summary>
        /// Defaults to -1 both here and in Init's optional argument, unlike the 0 default of the
        /// other key fields.
        /// </summary>
        public decimal              InstPk;

        ///----------------------------------------------------------------------
        //////////////////////////     CONSTRUCTORS     ////////////////////////
        ///----------------------------------------------------------------------
        public LoginResp() : base()
        {
            CommandId = DraneRenRemoteCmd.LoginRespCmd;
            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
            _SessionToken = Guid.Empty;
            // UnknownError is the starting failure reason, matching Init's default argument.
            _failureStatus = LoginFailureEnum.UnknownError;
            pacsUserProfilePk = 0;
            institutionName = "";
            UserName = "";
            UserGroupName = "";
            InstPk = -1;
        }

        /// <summary>
        /// Replaces every field, including StatusResultId, so a reused instance carries no earlier
        /// values over; failureStatus, userGroupName and instpk may be omitted.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
                         DraneRenRemoteCmdResult statusResultId, Guid sessionToken, decimal pupPk, decimal userPk, String instName,
                         String userName, LoginFailureEnum failureStatus = LoginFailureEnum.UnknownError, 
                         String userGroupName = "", decimal instpk = -1)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            StatusResultId = statusResultId;
            _SessionToken = sessionToken;
            _failureStatus = failureStatus;
            pacsUserProfilePk = pupPk;
            UserPk = userPk;
            institutionName = instName;
            UserName = userName;
            UserGroupName = userGroupName;
            InstPk = instpk;
        }

        public Guid GetSessionToken()
        {
            return _SessionToken;
        }

        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        ///----------------------------------------------------------------------
        ////////////////////////////    Xml METHODS    ///////////////////////////
        ///----------------------------------------------------------------------
        private String LoginFailureStatus2Str(LoginFailureEnum loginFailure)
        {
            // Writes the enum as its underlying integer rather than its name, so a member with
            // value 3 becomes "3", which InitfromXmlInternal reads with GetXmlValueInt and casts
            // back.
            return ((int)loginFailure).ToString();
        }
        
        public override byte[] GetXml()
        {
            byte[] retVal = null;
            XmlDocument doc = null;
            XmlNode root = null;

            // Elements are added in a fixed order, but the reader passes each element's name
            // rather than a position.
            try
            {
                // Create the root node.
                CreateInitialXml(ref doc, ref root);


                // Add the Command ID to the Xml
                AddXmlElementLevel2(ref doc, ref root, X_COMMAND_ID, CommandId2Str());


                // Add the status information.
                AddXmlElementLevel2(ref doc, ref root, X_STATUS, StatusResultId2Str());

                // Add the Session Token.
                AddXmlElementLevel2(ref doc, ref root, X_TOKEN, GetSessionToken().ToString());

                // Add the login failure information
                AddXmlElementLevel2(ref doc, ref root, X_FAILURESTATUS,
                                    LoginFailureStatus2Str(_failureStatus));

                // Add the pacsUserProfilePk
                AddXmlElementLevel2(ref doc, ref root, X_PACSUSERPROFILEPK, pacsUserProfilePk);

                // Add the UserPk
                AddXmlElementLevel2(ref doc, ref root, X_USER, UserPk.ToString());

                // Add the InstName
                AddXmlElementLevel2(ref doc, ref root, X_INSTNAME, institutionName);

                // Add the UserName
                AddXmlElementLevel2(ref doc, ref root, X_USERNAME, UserName);

                // Add the UserGroupName
                AddXmlElementLevel2(ref doc, ref root, X_USERGROUPNAME, UserGroupName);

                // Add the InstPk
                AddXmlElementLevel2(ref doc, ref root, X_INSTPK, InstPk);

                retVal = XmlDocument2ByteArray(doc);
            }
            catch
            {
                // Any exception while building the document gives null rather than a partial
                // payload, so callers must check for null.
                retVal = null;
            }

            return retVal;
        }

        /// <summary>
        /// This method will initialize a login response command from the passed XML.
        /// It should be very similar to the other protocol messages.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // The incoming ID is stored before the check, so on a mismatch it remains set next
                // to the failure result.
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.LoginRespCmd)
                {
                    //STATUS
                    int tempId = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)tempId;

                    // TOKEN
                    _SessionToken = GetXmlValueGuid(abstracts, X_TOKEN);

                    //  LOGIN FAILURE REASON
                    _failureStatus = (LoginFailureEnum)GetXmlValueInt(abstracts, X_FAILURESTATUS);
                    
                    // PACSUSERPROFILEPK
                    pacsUserProfilePk = GetXmlValueDecimal(abstracts, X_PACSUSERPROFILEPK);
                
                    // USER
                    UserPk = GetXmlValueDecimal(abstracts, X_USER);

                    // INSTNAME
                    institutionName = GetXmlValueString(abstracts, X_INSTNAME);

                    // USERNAME
                    UserName = GetXmlValueString(abstracts, X_USERNAME);

                    // INSTPK
                    InstPk = GetXmlValueDecimal(abstracts, X_INSTPK);

                    // USERGROUPNAME
                    String groupName = "";
                    // The group name gets its own try block, so a missing or unreadable group
                    // element leaves it empty instead of sending the whole message down the outer
                    // failure path that reports Fail.
                    try
                    {
                        groupName = GetXmlValueString(abstracts, X_USERGROUPNAME);
                        // A null from the reader becomes an empty string, so UserGroupName is not
                        // null after a successful parse.
                        if (groupName == null)
                            groupName = "";
                    }
                    catch
                    {
                        groupName = "";
                    }
                    UserGroupName = groupName;
                }
                else
                {
                    // Three arguments resolve to the base Init overload, since this class's own
                    // Init also needs a status, token and profile values.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown,
                        DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // Any exception from the earlier reads lands here; fields assigned before the
                // failing read are not reset by this code.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown,
                    DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
