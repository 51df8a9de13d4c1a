/*
 * Relays a set of drawing style values between endpoints as an XML message: font family, style,
 * weight, size, pen thickness, brush colour and a text string. Init fills every field and resets
 * the status to NoStatus. GetXml writes the command id and status, then the seven style elements
 * in a fixed order, and InitfromXmlInternal reads each element back into the matching field. The
 * integer fields are opaque numbers here, with no range check or conversion in this class, so
 * sender and receiver must give them the same meaning. A foreign command id or read error falls
 * back to unknown endpoints and Fail.
 */
using System;
using System.Xml.Linq;
using System.Xml;

namespace ZalsaNex
{
    /// <summary>
    /// Who sends:      NorsaLixClient -> DraneRenServer, 
    ///                 OR
    ///                 DraneRenServer -> NorsaLixClient
    /// When sent:      If any of the drawing style data changes 
    ///                 from the display.
    ///                 This message will have a destination address 
    ///                 and the server will pass it on to the destination.
    /// Expects Response: No, client does not send data back.
    /// </summary>
    [Serializable]
    public class DrawingStyleMsg : BaseMessage<DrawingStyleMsg>
    {
        /// <summary>
        /// String fields start empty and integer fields at zero, so a message built without Init
        /// still writes every element.
        /// </summary>
        public String _fontFamily;
        public Int32 _fontStyle;
        public Int32 _fontWeight;
        public Int32 _fontSize;
        public Int32 _penThickness;
        public Int32 _brushColor;
        public String _dynamicText;

        public DrawingStyleMsg()
        {
            CommandId = DraneRenRemoteCmd.DrawingStyleMsgCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;

            _fontFamily = "";
            _fontStyle = 0;
            _fontWeight = 0;
            _fontSize = 0;
            _penThickness = 0;
            _brushColor = 0;
            _dynamicText = "";
        }

        /// <summary>
        /// Every style field is overwritten, so to change one value the caller must pass the
        /// current values of all the others.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, 
                         ApplicationEndpoint destinationEndpoint,
                         String fontFamily,
                         Int32 fontStyle,
                         Int32 fontWeight,
                         Int32 fontSize,
                         Int32 penThickness,
                         Int32 brushColor, 
                         String dynamicText)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            // A relayed style message carries no result, so each Init resets the status to
            // NoStatus.
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;

            _fontFamily = fontFamily;
            _fontStyle = fontStyle;
            _fontWeight = fontWeight;
            _fontSize = fontSize;
            _penThickness = penThickness;
            _brushColor = brushColor;
            _dynamicText = dynamicText;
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
            //      <commandid>drawingstylemsg</commandid>
            //      <status>noStatus</status>
            //      <fontFamily></fontFamily>
            //      <fontStyle></fontStyle>
            //      <fontWeight></fontWeight>
            //      <fontSize></fontSize>
            //      <penThickness></penThickness>
            //      <brushColor></brushColor>
            //      <dynamicText></dynamicText>
            //  </zalsanex>

            try
            {
                CreateInitialXml(ref mainDoc, ref rootNode);

                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_STATUS, StatusResultId2Str());
                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_FONTFAMILY, _fontFamily);
                // Integer fields are handed to AddXmlElementLevel2 as Int32 rather than formatted
                // here. InitfromXmlInternal reads them back with GetXmlValueInt.
                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_FONTSTYLE, _fontStyle);
                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_FONTWEIGHT, _fontWeight);
                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_FONTSIZE, _fontSize);
                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_PENTHICKNESS, _penThickness);
                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_BRUSHCOLOR, _brushColor);
                // The text string goes last, after the numeric style values, under its own element
                // name.
                AddXmlElementLevel2(ref mainDoc, ref rootNode, X_DYNAMICTEXT, _dynamicText);

                ans = XmlDocument2ByteArray(mainDoc);
            }
            catch
            {
                // Any exception while building the document is swallowed and null is returned, so
                // callers must check for null.
                ans = null;
            }
            return ans;
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // The id is stored before the check, so a mismatched message keeps the id it
                // arrived with.
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.DrawingStyleMsgCmd)
                {
                    int iStatusID = 0;
                    iStatusID = GetXmlValueInt(abstracts, X_STATUS);
                    // The cast keeps any integer, named result or not.
                    StatusResultId = (DraneRenRemoteCmdResult)iStatusID;

                    // Each style field is overwritten only on this path, when the command id
                    // matches.
                    _fontFamily = GetXmlValueString(abstracts, X_FONTFAMILY);
                    _fontStyle = GetXmlValueInt(abstracts, X_FONTSTYLE);
                    _fontWeight = GetXmlValueInt(abstracts, X_FONTWEIGHT);
                    _fontSize = GetXmlValueInt(abstracts, X_FONTSIZE);
                    _penThickness = GetXmlValueInt(abstracts, X_PENTHICKNESS);
                    _brushColor = GetXmlValueInt(abstracts, X_BRUSHCOLOR);
                    _dynamicText = GetXmlValueString(abstracts, X_DYNAMICTEXT);
                }
                else
                {
                    // On the fallback path this method assigns none of the style fields. Only the
                    // fallback Init call runs.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // Exceptions from any of the reads lead to the same Fail fallback, and fields read
                // before the failure are not reassigned here.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
