/*
 * Response message carrying a list of InstitutionStatus entries, each a name and a decimal key.
 * GetXml writes the command id and status, then AddInstitutions appends one X_INST element per
 * entry directly under the command node, with no wrapper element. On receipt, InitfromXmlInternal
 * reads the status and calls GetInstitutions, which rebuilds the list from every X_INST child of
 * the command element. Init and GetInstitutions both replace the shared list field rather than
 * adding to it.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;

namespace ZalsaNex
{
    [Serializable]
    public class GetInstitutionsResp : BaseMessage<GetInstitutionsResp>
    {

        #region Internal Properties -----------------------------------------------------------------------------------------

        /// <summary>
        /// Entries to send, or entries that were received; empty from the constructor, and null
        /// only if Init is given null, which AddInstitutions treats as no entries.
        /// </summary>
        public List<InstitutionStatus> _institutionStatusCol;

        #endregion

        #region Default Constructor  -------------------------------------------------------------------------------------

        public GetInstitutionsResp()
            : base()
        {
            CommandId = DraneRenRemoteCmd.GetInstitutionsRespCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            _institutionStatusCol = new List<InstitutionStatus>();
        }

        #endregion

        #region Init Methods  --------------------------------------------------------------------------------------------
        /// <summary>
        /// Keeps the caller's list instance rather than copying it, so changes made to that list
        /// before GetXml appear in the output.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, DraneRenRemoteCmdResult statusResultId,
                                            List<InstitutionStatus> institutionStatusCol)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            StatusResultId = statusResultId;
            _institutionStatusCol = institutionStatusCol;
        }

        #endregion

        #region Serialization Method - Tcp Communications -----------------------------------------------------------------
        public override Byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }
        #endregion

        #region AddInstitutions Helper Method  ---------------------------------------------------------------
        /// <summary>
        /// Each entry becomes an X_INST element with X_INSTNAME and X_PK children, and the key is
        /// written in its decimal string form. A null or empty list adds nothing, so the receiver
        /// finds no X_INST elements and builds an empty list.
        /// </summary>
        private void AddInstitutions(ref XmlDocument doc, ref XmlNode commandNode)
        {
            if (_institutionStatusCol != null && _institutionStatusCol.Count > 0)
            {
                foreach (var institution in _institutionStatusCol)
                {
                    XmlNode instDataNode = doc.CreateElement(X_INST);
                    commandNode.AppendChild(instDataNode);

                    
                    //InstName
                    XmlNode instNameNode = doc.CreateElement(X_INSTNAME);
                    instNameNode.AppendChild(doc.CreateTextNode(institution.InstName));
                    instDataNode.AppendChild(instNameNode);

                    //Pk
                    XmlNode pkNode = doc.CreateElement(X_PK);
                    pkNode.AppendChild(doc.CreateTextNode(institution.Pk.ToString()));
                    instDataNode.AppendChild(pkNode);
                }
            }
        }
        #endregion


        #region Init Institutions from XML ----------------------------------------------------------------------
        /// <summary>
        /// Starts from a new empty list, so an input with no X_INST children yields an empty list
        /// rather than null. Children are found by name, so their order inside each X_INST does not
        /// matter.
        /// </summary>
        private void GetInstitutions(ref XElement abstracts)
        {
            _institutionStatusCol = null;
            _institutionStatusCol = new List<InstitutionStatus>();

            var institutionStatusNodes =
            from e in abstracts.Elements(X_INST)
            select e;

            foreach (var item in institutionStatusNodes)
            {
                InstitutionStatus instData;
                try
                {
                    instData = new InstitutionStatus();
                    //InstName
                    var instName = item.Element(X_INSTNAME);
                    // Element returns null when the child is missing, so reading Value then
                    // throws; the catch below drops just that entry and keeps parsing the rest.
                    // Example: three X_INST elements, with the second lacking X_PK, give a
                    // two-entry list.
                    instData.InstName = instName.Value;

                    //Pk
                    var pk = item.Element(X_PK);
                    instData.Pk = String2Decimal(pk.Value);

                    _institutionStatusCol.Add(instData);
                }
                catch 
                {
                    //ignore Exception(s)
                }
            }
        }
        #endregion

        #region GetXml  --------------------------------------------------------------------------------------------------
        /// <summary>
        /// Returns null instead of throwing if building the document or any entry fails.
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
               
                AddInstitutions(ref doc, ref commandNode);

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
                if (CommandId == DraneRenRemoteCmd.GetInstitutionsRespCmd)
                {
                    int status = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)status;
                    // Per-entry errors are absorbed inside GetInstitutions, so one bad entry does
                    // not turn the whole message into Fail.
                    GetInstitutions(ref abstracts);
                }
                else
                {
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // Only errors outside the per-entry loop, such as one from reading the status,
                // reach this Fail path.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
        #endregion
    }
}
