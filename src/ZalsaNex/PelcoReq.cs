/*
 * Carries a command choice, a speed choice and a serial port name from a source to a destination
 * endpoint as XML. Init sets all three together with the endpoints and resets status. GetXml
 * writes the two enums as integer values through private helpers, then writes the port string.
 * InitfromXmlInternal casts the integers it reads back to the enums and reads the port as text. A
 * mismatched command id, or any exception while parsing, falls back to a Fail status with Unknown
 * endpoints.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    [Serializable]
    public class PelcoReq : BaseMessage<PelcoReq>
    {
        public PelcoCommandEnm PelcoCommand;
        public PelcoSpeedEnm PelcoSpeed;
        public string COMPort;
        
        public PelcoReq()
        {
            CommandId = DraneRenRemoteCmd.PelcoReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            PelcoCommand = PelcoCommandEnm.Unknown;
            PelcoSpeed = PelcoSpeedEnm.Unknown;
            // A new request names COM1 until Init or a parse replaces it; Init assigns whatever
            // string it is given without checking.
            COMPort = "COM1";

        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            PelcoCommandEnm pelcoCommand, PelcoSpeedEnm pelcoSpeed, string comPort)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            PelcoCommand = pelcoCommand;
            PelcoSpeed = pelcoSpeed;
            COMPort = comPort;
           
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        public override byte[] GetTransportByteStream()
        {
            return (GetByteStream(this));
        }

        /// <summary>
        /// Enums travel as decimal integer text, not by name. For example, a member with value 3 is
        /// written as "3", so renaming members keeps the wire form but renumbering them changes it.
        /// </summary>
        private string PelcoSpeed2Str(PelcoSpeedEnm speed)
        {
            return ((int)speed).ToString();
        }

        private string PelcoCommand2Str(PelcoCommandEnm cmd)
        {
            return ((int)cmd).ToString();
        }


        public override byte[] GetXml()
        {
            byte[] arrXml = null;
            XmlDocument xmlDoc = null;
            XmlNode nodeLevel1 = null;

            try
            {
                CreateInitialXml(ref xmlDoc, ref nodeLevel1);

                AddXmlElementLevel2(ref xmlDoc, ref nodeLevel1, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref xmlDoc, ref nodeLevel1, X_STATUS, StatusResultId2Str());

                AddXmlElementLevel2(ref xmlDoc, ref nodeLevel1, X_PELCOCOMMAND, PelcoCommand2Str(PelcoCommand));
                AddXmlElementLevel2(ref xmlDoc, ref nodeLevel1, X_PELCOSPEED, PelcoSpeed2Str(PelcoSpeed));
                AddXmlElementLevel2(ref xmlDoc, ref nodeLevel1, X_COMPORT, COMPort);


                arrXml = XmlDocument2ByteArray(xmlDoc);
            }

            catch
            {
                arrXml = null;
            }

            return (arrXml);
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId           = cmd;

                if (CommandId == DraneRenRemoteCmd.PelcoReqCmd)
                {
                   
                    int intStatus           = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId          =(DraneRenRemoteCmdResult)intStatus;
                    // Casting an int to an enum never throws in C#, so a number with no matching
                    // member is stored as it is rather than failing the parse.
                    PelcoCommand            = (PelcoCommandEnm)GetXmlValueInt(abstracts, X_PELCOCOMMAND);
                    PelcoSpeed              = (PelcoSpeedEnm)GetXmlValueInt(abstracts, X_PELCOSPEED);
                    COMPort                 = GetXmlValueString(abstracts, X_COMPORT);
                }

                else
                {
                    // Three arguments cannot bind to this type's five-parameter Init, so this
                    // reaches the inherited overload; PelcoCommand, PelcoSpeed and COMPort keep
                    // their previous values.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }

            catch
            {
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }

    }
}
