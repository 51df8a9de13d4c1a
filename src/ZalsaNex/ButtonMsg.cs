/*
 * Carries a button's name, id and event flag between application endpoints as an XML message. Init
 * fills the fields for sending, and GetXml writes them after the command id and status.
 * InitfromXmlInternal reads the same tags back when the incoming command is ButtonMsgCmd, and
 * otherwise marks the message as failed.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace ZalsaNex
{
    // all messages MUST derive from BaseMessage using their own type

    [Serializable]
    public class ButtonMsg : BaseMessage<ButtonMsg>
    {
        public string _buttonName;
        public int _buttonId;
        public int _buttonEventFlag;

        public ButtonMsg()
        {
            CommandId = DraneRenRemoteCmd.ButtonMsgCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            _buttonName = "";
            _buttonId = 0;
            _buttonEventFlag = 0;

        }

        /// <summary>
        /// Resets the status to NoStatus, so a reused instance does not keep a result from an
        /// earlier decode. CommandId is left as the constructor set it.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, String buttonName, int buttonId, int buttonEventFlag)
        {
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            _buttonName = buttonName;
            _buttonId = buttonId;
            _buttonEventFlag = buttonEventFlag;
        }

        public override Byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        /// <summary>
        /// Returns null instead of throwing if any step of building the document fails, so callers
        /// must check for null. The endpoints are not among the elements added here.
        /// </summary>
        public override byte[] GetXml()
        {
            Byte[] bytereturn = null;
            XmlDocument xmldoc = null;
            XmlNode xmlNode = null;

            try
            {
                CreateInitialXml(ref xmldoc, ref xmlNode);
                AddXmlElementLevel2(ref xmldoc, ref xmlNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref xmldoc, ref xmlNode, X_STATUS, StatusResultId2Str());
                AddXmlElementLevel2(ref xmldoc, ref xmlNode, X_BUTTONNAME, _buttonName);
                AddXmlElementLevel2(ref xmldoc, ref xmlNode, X_BUTTONID, _buttonId);
                AddXmlElementLevel2(ref xmldoc, ref xmlNode, X_BUTTON_EVENT_FLAG, _buttonEventFlag);
                bytereturn = XmlDocument2ByteArray(xmldoc);
            }
            catch
            {
                bytereturn = null;
            }
            return bytereturn;
        }

        /// <summary>
        /// Called with the command already taken from the XML; only ButtonMsgCmd leads to reading
        /// the payload tags.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;
                if (CommandId == DraneRenRemoteCmd.ButtonMsgCmd)
                {
                    // The status is parsed as an int and cast to the result enum. The cast accepts
                    // any integer, even one the enum does not define.
                    var statusTemp = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusTemp;
                    _buttonName = GetXmlValueString(abstracts, X_BUTTONNAME);
                    _buttonId = GetXmlValueInt(abstracts, X_BUTTONID);
                    _buttonEventFlag = GetXmlValueInt(abstracts, X_BUTTON_EVENT_FLAG);
                }
                else
                {
                    // CommandId has already been set to the received cmd. A mismatched type
                    // therefore falls to the three-argument Init with Fail instead of reading tags
                    // meant for another message.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // Any exception while reading the tags ends here with the same Fail status. This
                // method does not roll back fields that were read before the failing one.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
