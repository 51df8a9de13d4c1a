/*
 * Requests creation of a patient record, carrying name, number, gender, birth date, the logged-in
 * user name and a referring physician, all as strings. Init fills them and upper-cases the gender.
 * GetXml writes each value as a second-level element after the command id and status, and
 * InitfromXmlInternal reads all of them back as strings inside one try. Every field starts as an
 * empty string, and nothing here checks the birth date format.
 */
using System;
using System.Xml.Linq;
using System.Xml;

namespace ZalsaNex
{
    [System.Serializable]
    public class CreatePatientReq : BaseMessage<CreatePatientReq>
    {
        public string Name;
        public string Number;
        public string Gender;
        public string Birthdate;
        public string LoggedInUserName;
        public string ReferringPhys;

        public CreatePatientReq()
            : base()
        {
            CommandId = DraneRenRemoteCmd.CreatePatientReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            Name = "";
            Number = "";
            Gender = "";
            Birthdate = "";
            LoggedInUserName = "";
            ReferringPhys = "";
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
                    string name, string number, string gender, string birthdate, string loggedInUserName, string referringPhys)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;

            Name = name;
            Number = number;
            // RCapture expects 'M' or 'F'..
            Gender = gender.ToUpper();
            Birthdate = birthdate;
            LoggedInUserName = loggedInUserName;
            ReferringPhys = referringPhys;

            // Init always resets the status, so a request carries no result.
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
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

                AddXmlElementLevel2(ref doc, ref Level1, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref doc, ref Level1, X_STATUS, StatusResultId2Str());
                AddXmlElementLevel2(ref doc, ref Level1, X_NAME, Name);
                AddXmlElementLevel2(ref doc, ref Level1, X_NUMBER, Number);
                AddXmlElementLevel2(ref doc, ref Level1, X_GENDER, Gender);
                AddXmlElementLevel2(ref doc, ref Level1, X_BIRTHDATE, Birthdate);
                AddXmlElementLevel2(ref doc, ref Level1, X_LOGGEDINUSERNAME, LoggedInUserName);
                AddXmlElementLevel2(ref doc, ref Level1, X_REFERRINGPHYS, ReferringPhys);

                theData = XmlDocument2ByteArray(doc);
            }

            catch
            {
                // Any failure while building the XML returns null rather than throwing.
                theData = null;
            }

            return (theData);

        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // CommandId is recorded before the check, so it holds the received command even
                // when the Fail branch runs.
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.CreatePatientReqCmd)
                {
                    int statusId = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusId;
                    Name = GetXmlValueString(abstracts, X_NAME);
                    Number = GetXmlValueString(abstracts, X_NUMBER);
                    // Gender is stored exactly as received because the upper-casing happens only
                    // in Init, so a parsed "f" stays lowercase.
                    Gender = GetXmlValueString(abstracts, X_GENDER);
                    Birthdate = GetXmlValueString(abstracts, X_BIRTHDATE);
                    LoggedInUserName = GetXmlValueString(abstracts, X_LOGGEDINUSERNAME);
                    ReferringPhys = GetXmlValueString(abstracts, X_REFERRINGPHYS);	
                }
                else
                {
                    // A different command resets the message through the three-argument Init
                    // overload with a Fail result.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail); 
                }
            }
            catch (Exception)
            {
                // If any of the seven reads throws, the message ends in the Fail reset, with no
                // per-field fallback.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }

        }

    }

    
}
