/*
 * Response message carrying one Boolean flag in the X_ENABLED element, next to the command id and
 * status. Init sets the flag and forces Success status; GetXml writes the flag, and
 * InitfromXmlInternal reads the status and flag back when the command id matches this response.
 */
using System;
using System.Xml;
using System.Xml.Linq;


namespace ZalsaNex
{
    [Serializable]
    public class GetPelcoFarSideCtrlResp: BaseMessage<GetPelcoFarSideCtrlResp>
    {

        #region Internal Properties -----------------------------------------------------------------------------------------

        /// <summary>
        /// Flag sent in the reply; false from the constructor until Init or the XML reader sets it.
        /// </summary>
        public Boolean  _enabled;

        #endregion

        #region Default Constructor  -------------------------------------------------------------------------------------

        public GetPelcoFarSideCtrlResp()
            : base()
        {
            CommandId = DraneRenRemoteCmd.GetPelcoFarSideCtrlRespCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            _enabled = false;
        }

        #endregion

        #region Init Methods  --------------------------------------------------------------------------------------------
        /// <summary>
        /// Unlike the other responses, this Init takes no status argument and always sets Success,
        /// so a Fail status comes from the XML reader's failure path or from direct assignment.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            Boolean enabled)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            _enabled = enabled;
            StatusResultId = DraneRenRemoteCmdResult.Success;
        }

        #endregion

        #region Serialization Method - Tcp Communications -----------------------------------------------------------------
        public override Byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }
        #endregion

        #region GetXml  --------------------------------------------------------------------------------------------------
        public override Byte[] GetXml()
        {
            Byte[] bytes = null;
            XmlDocument doc = null;
            XmlNode commandNode = null;
            try
            {
                CreateInitialXml(ref doc, ref commandNode);

                AddXmlElementLevel2(ref doc, ref commandNode, X_COMMAND_ID, CommandId2Str());
                AddXmlElementLevel2(ref doc, ref commandNode, X_STATUS, StatusResultId2Str());

                // Written through the Boolean overload of AddXmlElementLevel2 and read back with
                // GetXmlValueBool.
                AddXmlElementLevel2(ref doc, ref commandNode, X_ENABLED, _enabled);
                
                bytes = XmlDocument2ByteArray(doc);
            }
            catch
            {
                bytes = null;
            }
            return bytes;
        }
        #endregion

        #region Init From GetXml -----------------------------------------------------------------------------------------

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;
                if (CommandId == DraneRenRemoteCmd.GetPelcoFarSideCtrlRespCmd)
                {
                    int status = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)status;
                    _enabled = GetXmlValueBool(abstracts, X_ENABLED);
                }
                else
                {
                    // base. names the inherited three-argument Init explicitly, since this class
                    // declares its own three-argument Init ending in a Boolean.
                    base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // An exception from reading the status or the flag takes the same Fail path with
                // Unknown endpoints.
                base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
        #endregion
    }
}
