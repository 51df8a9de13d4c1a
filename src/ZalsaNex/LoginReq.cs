namespace ZalsaNex
{
    using System;
    using System.Xml;
    using System.Xml.Linq;
   

    /// <summary>
    /// The LoginReq message contains the credentials used when requesting authentication to the
    /// CpMgmt host for the given source of this command.
    /// Information contained in the LoginReq message:
    ///     1. SourceEndPoint
    ///     2. DestinationEndPoint
    ///     3. CommandId
    ///     4. StatusResult
    ///     5. UserName
    ///     6. Password
    ///     7. Force
    ///     8. Hashed Password
    /// </summary>
    [Serializable]
    public class LoginReq : BaseMessage<LoginReq>
    {
        /// <summary>
        /// These public fields are written straight to XML. A fresh instance has empty strings
        /// rather than null, but Init stores whatever it is given.
        /// </summary>
        public string UserName;
        public string Password;
        public bool Force;
        public string _hashedPassword;

        ///----------------------------------------------------------------------
        //////////////////////////     CONSTRUCTORS     ////////////////////////
        ///----------------------------------------------------------------------
        public LoginReq() : base()
        {
            CommandId = DraneRenRemoteCmd.LoginReqCmd;
            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
            UserName = "";
            Password = "";
            // Force is true both here and in Init's optional parameter, so it stays true unless a
            // caller passes false explicitly.
            Force = true;
            _hashedPassword = "";
        }

        /// <summary>
        /// Init replaces every payload field and resets the status to NoStatus, since a request
        /// carries no result yet.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
                         string userName, string password, bool force = true, string hashedPassword = "")
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            UserName = userName;
            Password = password;
            Force = force;
            _hashedPassword = hashedPassword;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        ///----------------------------------------------------------------------
        ////////////////////////////    Xml METHODS    ///////////////////////////
        ///----------------------------------------------------------------------

        public override byte[] GetXml()
        {
            byte[] retVal = null;
            XmlDocument doc = null;
            XmlNode root = null;

            try
            {
                // Create the root node.
                CreateInitialXml(ref doc, ref root);


                // Add the Command ID to the Xml
                AddXmlElementLevel2(ref doc, ref root, X_COMMAND_ID, CommandId2Str());


                // Add the status information.
                AddXmlElementLevel2(ref doc, ref root, X_STATUS, StatusResultId2Str());

                // Add the username.
                AddXmlElementLevel2(ref doc, ref root, X_USERNAME, UserName);

                // Add the password.
                AddXmlElementLevel2(ref doc, ref root, X_PASSWORD, Password);

                // Add the Force
                AddXmlElementLevel2(ref doc, ref root, X_FORCE, Force);

                // Add the hashedPassword
                var hashedPassword = _hashedPassword ?? "";
                // The hashed password is coalesced to empty first, so AddXmlElementLevel2 is never
                // handed null for this element.
                AddXmlElementLevel2(ref doc, ref root, X_HASHEDPASSWORD, hashedPassword);

                retVal = XmlDocument2ByteArray(doc);
            }
            catch
            {
                // Any exception while building the document yields null instead of a partial
                // stream. Callers must check before sending.
                retVal = null;
            }

            return retVal;
        }

        /// <summary>
        /// This method will initialize a login request command from the passed XML.
        /// Actually, the login request command does not contain all the property objects and only a few
        /// will actually be altered.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {

                // CommandId is stored before the check, so a mismatched message keeps the id it
                // was received with.
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.LoginReqCmd)
                {
                    // STATUS
                    int tempId = GetXmlValueInt(abstracts, X_STATUS);
                    // This is an unchecked cast: any integer becomes a DraneRenRemoteCmdResult,
                    // whether or not it is defined.
                    StatusResultId = (DraneRenRemoteCmdResult)tempId;

                    // USERNAME
                    UserName = GetXmlValueString(abstracts, X_USERNAME);

                    // PASSWORD
                    Password = GetXmlValueString(abstracts, X_PASSWORD);

                    // FORCE
                    Force = GetXmlValueBool(abstracts, X_FORCE);

                    // HASHEDPASSWORD
                    var hashedPassword = GetXmlValueString(abstracts, X_HASHEDPASSWORD);
                    // This mirrors GetXml: a null read becomes empty, so after a successful read
                    // the field is never null.
                    _hashedPassword = hashedPassword ?? "";
                }
                else
                {
                    // This binds to the base's three-argument Init, because the credential
                    // overload above needs strings in those positions.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown,
                        DraneRenRemoteCmdResult.Fail);
                }

            }
            catch
            {
                // Fields assigned before the failing read have already changed. This call only
                // passes Unknown endpoints and Fail.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown,
                    DraneRenRemoteCmdResult.Fail);
            }

        }

    }
}
