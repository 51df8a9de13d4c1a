/*
 * Carries a request to change one user's password as an XML message. Init fills the endpoints,
 * user key and both passwords. GetXml writes them as second-level elements after the command id
 * and status, and InitfromXmlInternal reads the same element names back. Until Init or a parse
 * sets them, UserPk stays -1 and both passwords stay empty.
 */
using System;
using System.Xml.Linq;
using System.Xml;

namespace ZalsaNex
{
    [System.Serializable]
    public class ChangePasswordReq : BaseMessage<ChangePasswordReq>
    {
        public decimal UserPk;
        public string CurrentPassword;
        public string NewPassword;

        public ChangePasswordReq()
            : base()
        {
            CommandId = DraneRenRemoteCmd.ChangePasswordReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            // UserPk stays -1 until Init or a parsed X_PK element replaces it.
            UserPk = -1;
            CurrentPassword = "";
           NewPassword = "";
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
                            decimal userpk, string currentpassword, string newpassword)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            // Init always clears the status to NoStatus, so a reused instance does not keep a
            // status left by an earlier parse.
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;

            UserPk = userpk;
            CurrentPassword = currentpassword;
            NewPassword = newpassword;

   
        }

 

        public override byte[] GetTransportByteStream()
        {
            return (GetByteStream(this));
        }


        public override byte[] GetXml()
        {
            byte[] theData = null;
            XmlDocument doc = null;
            XmlNode Level1 = null;

            try
            {
                CreateInitialXml(ref doc, ref Level1);    // create the InitialXML

                // Command id and status go first, then the request fields, each under the element
                // name that InitfromXmlInternal passes to its matching GetXmlValue call.
                AddXmlElementLevel2(ref doc, ref Level1, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref doc, ref Level1, X_STATUS, StatusResultId2Str());
                AddXmlElementLevel2(ref doc, ref Level1, X_PK, UserPk);
                AddXmlElementLevel2(ref doc, ref Level1, X_PASSWORD, CurrentPassword);
                AddXmlElementLevel2(ref doc, ref Level1, X_NEWPASSWORD, NewPassword);

                theData = XmlDocument2ByteArray(doc);
            }

            catch
            {
                // Any failure while building the XML returns null instead of throwing, so callers
                // of GetXml must check for null before sending.
                theData = null;
            }

            return (theData);

        }


        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // CommandId takes the incoming command before it is checked, so a mismatched
                // command is still recorded here unless the fallback Init changes it.
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.ChangePasswordReqCmd)
                {
                    int statusId = GetXmlValueInt(abstracts, X_STATUS);
                    // The status integer is cast straight to the enum, and C# accepts a value with
                    // no named member without error.
                    StatusResultId = (DraneRenRemoteCmdResult) statusId;

                    UserPk = GetXmlValueDecimal(abstracts, X_PK);
                    CurrentPassword = GetXmlValueString(abstracts, X_PASSWORD);
                    NewPassword = GetXmlValueString(abstracts, X_NEWPASSWORD);

                }
                else
                {
                    // A message carrying some other command is reset through the three-argument
                    // Init overload with a Fail result and unknown endpoints.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch (Exception)
            {
                // If any of the four reads throws, the message ends in the same Fail reset, with
                // no per-field fallback.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }

        }


    }


}
