/*
 * Carries one session control action between application endpoints as a message that can be
 * written to XML and read back. A sender calls Init to set the endpoints and the action, then
 * GetXml or GetTransportByteStream. On the receiving side, InitfromXmlInternal restores the status
 * and the action from the same element names that GetXml writes. The action travels as its integer
 * value, not as its name.
 */
using System;
using System.CodeDom;
using System.Xml;
using System.Xml.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

namespace ZalsaNex
{
    /// <summary>
    /// To request CVL to execute a session control action. The session control action includes MoveLeft, 
    /// MoveRight, RotateLeft, RotateRight, EnterPip, EnterFull, RotateW45, RotateWN45, PipForward, PipBackward, 
    /// GoToPreset, SmartPipMove, ColorFilter, Interpolation, FlipHorizontal, FlipVertical, RotateClockwise, 
    /// Revert, Snapshot, SmartPip, Navigate, NavigateStart, NavigateEnd.
    /// </summary>
    [Serializable()]
    public class CVLC2SessionCtrlReq : BaseMessage<CVLC2SessionCtrlReq>
    {
        /// <summary>
        /// Action to perform; the constructor and a failed read of the action element both leave it
        /// at MoveLeft.
        /// </summary>
        public C2SessionActionEnum _sessionAction;
        public CVLC2SessionCtrlReq()
          : base()
        {
            CommandId = DraneRenRemoteCmd.CVLC2SessionCtrlReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            _sessionAction = C2SessionActionEnum.MoveLeft;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, C2SessionActionEnum sessionAction)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            _sessionAction = sessionAction;
            // Init clears the status to NoStatus, so a request built for sending carries no
            // earlier result.
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        private string C2SessionActionEnum2Str(C2SessionActionEnum sessionAction)
        {
            // Writes the enum's numeric value, so an action whose value is 4 becomes the text "4";
            // InitfromXmlInternal casts that integer back to the enum.
            int i = (int)sessionAction;
            return i.ToString();
        }

        public override byte[] GetXml()
        {
            byte[] data = null;
            XmlDocument doc = null;
            XmlNode commandNode = null;

            try
            {
                CreateInitialXml(ref doc, ref commandNode);
                AddXmlElementLevel2(ref doc, ref commandNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref doc, ref commandNode, X_STATUS, StatusResultId2Str());
                // The element order is command id, status, then action; any exception while
                // building the document makes GetXml return null instead of throwing, so callers
                // must check for null.
                AddXmlElementLevel2(ref doc, ref commandNode, X_ACTIONCMD, C2SessionActionEnum2Str(_sessionAction));

                data = XmlDocument2ByteArray(doc);
            }
            catch
            {
                data = null;
            }

            return data;

        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;
                if (CommandId == DraneRenRemoteCmd.CVLC2SessionCtrlReqCmd)
                {
                    int intStatus = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)intStatus;
                    // The action has its own try so that a missing or non-numeric action element
                    // falls back to MoveLeft while the status just read is kept.
                    try
                    {
                        _sessionAction = (C2SessionActionEnum)GetXmlValueInt(abstracts, X_ACTIONCMD);
                    }
                    catch (Exception)
                    {
                        _sessionAction = C2SessionActionEnum.MoveLeft;
                    }
                }
                else
                {
                    // A command id other than this message's own calls Init with unknown endpoints
                    // and the Fail result.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // Any other failure, such as an unreadable status element, leads to the same Init
                // call.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
