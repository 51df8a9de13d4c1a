/*
 * Answers a patient-creation request with a status plus the patient's name and number. Init takes
 * the status from the caller along with both strings. GetXml writes the command id, status, name
 * and number, and InitfromXmlInternal reads the same three values back. Name and number start
 * empty, and a mismatched command or a failed read resets the message to a Fail result.
 */
using System;
using System.Xml.Linq;
using System.Xml;

namespace ZalsaNex
{
    [System.Serializable]
    public class CreatePatientResp : BaseMessage<CreatePatientResp>
    {
        public string Name;
        public string Number;

        public CreatePatientResp()
            : base()
        {
            CommandId = DraneRenRemoteCmd.CreatePatientRespCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            Name = "";
            Number = "";
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, DraneRenRemoteCmdResult statusResultId,
                                    string name, string number)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;

            // The caller decides the result, and the name and number are stored as given with no
            // check against the status.
            StatusResultId = statusResultId;
            Name = name;
            Number = number;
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
                // Only name and number are sent back; gender, birth date and the other request
                // fields are not part of this response.
                AddXmlElementLevel2(ref doc, ref Level1, X_NAME, Name);
                AddXmlElementLevel2(ref doc, ref Level1, X_NUMBER, Number);

                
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

                if (CommandId == DraneRenRemoteCmd.CreatePatientRespCmd)
                {
                    int statusId = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusId;
                    Name = GetXmlValueString(abstracts, X_NAME);
                    Number = GetXmlValueString(abstracts, X_NUMBER);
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
                // If the status, name or number read throws, the message ends in the same Fail
                // reset.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }

    }

}
