using System;
using System.Xml.Linq;
using System.Xml;

namespace ZalsaNex
{
    /// <summary>
    /// Who sends:      NorsaLixClient -> DraneRenServer, 
    ///                 OR
    ///                 DraneRenServer -> NorsaLixClient
    /// When sent:      Meant to be used to notify when a DraneRen can broadcast the text ID
    ///                 as it is being entered in a text block.
    ///                 This message will have a destination address and the server will pass it on to the destination.
    /// Expects Response: No, client does not send data back.
    /// </summary>
    [Serializable]
    public class DynamicTextMsg : BaseMessage<DynamicTextMsg>
    {
        /// <summary>
        /// The text ID and type are plain integers with no range check here. The text itself is
        /// sent as given.
        /// </summary>
        public String _dynamicText;
        public Int32 _textId;
        public Int32 _textType;

        public DynamicTextMsg()
        {
            CommandId = DraneRenRemoteCmd.DynamicTextMsgCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;

            _dynamicText = "";
            _textId = 0;
            _textType = 0;
        }

        /// <summary>
        /// Status is always reset to NoStatus. All three payload fields are replaced on every call.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint,
                         ApplicationEndpoint destinationEndpoint,
                         String dynamicText,
                         Int32 textId,
                         Int32 textType)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
            _dynamicText = dynamicText;
            _textId = textId;
            _textType = textType;
        }

        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        public override byte[] GetXml()
        {
            byte[] ans = null;
            XmlDocument mainDoc = null;
            XmlNode rootNode = null;

            // sample outgoing xml message used to send message data.
            //  <zalsanex>
            //      <commandid>dynamictextmsg</commandid>
            //      <status>noStatus</status>
            //      <dynamictext></dynamictext>
            //      <textid></textid>
            //      <texttype></texttype>
            //  </zalsanex>

            try
            {
                CreateInitialXml(ref mainDoc, ref rootNode);

                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_STATUS, StatusResultId2Str());
                // These tags must match the ones read back in InitfromXmlInternal, or the
                // receiving side misses those values.
                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_DYNAMICTEXT, _dynamicText);
                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_TEXTID, _textId);
                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_TEXTTYPE, _textType);

                ans = XmlDocument2ByteArray(mainDoc);
            }
            catch
            {
                // Any failure yields null instead of an exception.
                ans = null;
            }
            return ans;
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // The command is stored before the check. On a mismatch it stays the received one
                // and the status becomes Fail.
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.DynamicTextMsgCmd)
                {
                    int iStatusID = 0;
                    iStatusID = GetXmlValueInt(abstracts, X_STATUS);
                    // The cast is not range-checked.
                    StatusResultId = (DraneRenRemoteCmdResult)iStatusID;
                    // If a later read throws, the values read before it are not reset by this
                    // class, and the catch sets the status to Fail.
                    _dynamicText = GetXmlValueString(abstracts, X_DYNAMICTEXT);
                    _textId = GetXmlValueInt(abstracts, X_TEXTID);
                    _textType = GetXmlValueInt(abstracts, X_TEXTTYPE);
                }
                else
                {
                    // This binds to an inherited Init because this class declares no
                    // three-argument overload.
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
