/*
 * Request message that carries a single user key, written to and read from the X_USER element
 * alongside the command id and status. The sender sets the key through Init and serializes with
 * GetXml or GetTransportByteStream; InitfromXmlInternal restores the status and key when the
 * command id matches this request.
 */
using System;
using System.Xml;
using System.Xml.Linq;


namespace ZalsaNex
{
   [Serializable]
    public class GetInstitutions2Req: BaseMessage<GetInstitutions2Req>
    {

#region Internal Properties -----------------------------------------------------------------------------------------

        /// <summary>
        /// User key sent with the request; 0 from the constructor until Init or the XML reader sets
        /// it.
        /// </summary>
        public Decimal UserPk;

        #endregion

        #region Default Constructor  -------------------------------------------------------------------------------------

        public GetInstitutions2Req() : base()
        {
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            CommandId = DraneRenRemoteCmd.GetInstitutions2ReqCmd;
            UserPk = 0;
        }

        #endregion

        #region Init Methods  --------------------------------------------------------------------------------------------
        /// <summary>
        /// Sets the status to NoStatus, since a request carries no result of its own, and stores
        /// the key as given.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, Decimal userPk)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
            UserPk = userPk;
        }

        #endregion

        #region Serialization Method - Tcp Communications -----------------------------------------------------------------
        public override Byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }
        #endregion

        #region GetXml  --------------------------------------------------------------------------------------------------
        /// <summary>
        /// Returns null instead of throwing if building the XML fails. The key is written in its
        /// decimal string form and read back with GetXmlValueDecimal.
        /// </summary>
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
                AddXmlElementLevel2(ref doc, ref commandNode, X_USER, UserPk.ToString());
                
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
                if (CommandId == DraneRenRemoteCmd.GetInstitutions2ReqCmd)
                {
                    
                    int status = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)status;
                    UserPk = GetXmlValueDecimal(abstracts, X_USER);
                }
                else
                {
                    // base. names the inherited three-argument Init explicitly, because this class
                    // also declares a three-argument Init whose last parameter is the Decimal key.
                    base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // Any exception while reading the status or the key leaves the message marked Fail
                // with Unknown endpoints.
                base.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
        #endregion
    }
}
