/*
 * Response message carrying a list of profile entries, each a decimal key with a text description
 * held in PacsUserProfile_Struct. GetXml writes the command id and status, then AddProfiles nests
 * one X_PROFILE element per entry inside a single X_LIST wrapper under the command node. On
 * receipt, InitfromXmlInternal reads the status, finds the X_LIST wrapper and passes it to
 * GetProfiles, which rebuilds the list from its X_PROFILE children. Init and GetProfiles each
 * replace the shared list field wholesale.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;


namespace ZalsaNex
{
    /// <summary>
    /// Value type, so adding one to the list stores a copy; changing a local struct after Add does
    /// not change the stored entry.
    /// </summary>
    [Serializable]
    public struct PacsUserProfile_Struct
    {
        public Decimal pk { get; set; }
        public String desc { get; set; }
    }


    [Serializable]
    public class GetPacsUserProfileResp : BaseMessage<GetPacsUserProfileResp>
    {
        #region Internal Properties -----------------------------------------------------------------------------------------

        /// <summary>
        /// Entries to send, or entries that were received; it starts as an empty list and is null
        /// only if Init is given null, which AddProfiles treats as no entries.
        /// </summary>
        public List<PacsUserProfile_Struct> _pacsUserProfileCol;

        #endregion

        #region Default Constructor  -------------------------------------------------------------------------------------

        public GetPacsUserProfileResp()
            : base()
        {
            CommandId = DraneRenRemoteCmd.GetPacsUserProfileRespCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            _pacsUserProfileCol = new List<PacsUserProfile_Struct>();
        }

        #endregion

        #region Init Methods  --------------------------------------------------------------------------------------------
        /// <summary>
        /// Stores the caller's list reference rather than a copy, so entries added to it afterwards
        /// are included by the next GetXml.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, 
                  DraneRenRemoteCmdResult status, List<PacsUserProfile_Struct> pacsUserProfileCol)
        {
            StatusResultId = status;
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            _pacsUserProfileCol = pacsUserProfileCol;
        }

        #endregion

        #region Serialization Method - Tcp Communications -----------------------------------------------------------------
        public override Byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }
        #endregion

        #region AddProfiles Helper Method  ---------------------------------------------------------------
        private void AddProfiles(ref XmlDocument doc, ref XmlNode commandNode)
        {
            #region ======== Add Profile List =========
            // The X_LIST wrapper is added even for a null or empty list, so every document built
            // here has exactly one wrapper for the receiver to find.
            XmlNode profileNode = doc.CreateElement(X_LIST);
            commandNode.AppendChild(profileNode);
            if (_pacsUserProfileCol != null && _pacsUserProfileCol.Count > 0)
            {
                for (int i = 0; i < _pacsUserProfileCol.Count; i++)
                {
                    //Profile
                    XmlNode subNode = doc.CreateElement(X_PROFILE);
                    //pk
                    XmlNode pkNode = doc.CreateElement(X_PK);
                    pkNode.AppendChild(doc.CreateTextNode(_pacsUserProfileCol[i].pk.ToString()));
                    subNode.AppendChild(pkNode);

                    //desc
                    XmlNode descNode = doc.CreateElement(X_DESC);
                    descNode.AppendChild(doc.CreateTextNode(_pacsUserProfileCol[i].desc));
                    subNode.AppendChild(descNode);
                    profileNode.AppendChild(subNode);
                }
            }
            #endregion
        }
        #endregion


        #region Init Profiles from XML ----------------------------------------------------------------------
        /// <summary>
        /// Discards any previous entries and builds a fresh list from the wrapper's X_PROFILE
        /// children; with no such children the result is an empty list, not null. Values come
        /// through GetXmlValueString and String2Decimal, and nothing here catches, so a failure on
        /// one entry aborts the whole parse and reaches the caller's Fail path.
        /// </summary>
        private void GetProfiles(ref XElement listNode)
        {
            _pacsUserProfileCol = null;
            _pacsUserProfileCol = new List<PacsUserProfile_Struct>();
            var profileStatusNodes =
            from el in listNode.Elements(X_PROFILE)
            select el;

            foreach (var item1 in profileStatusNodes)
            {
                PacsUserProfile_Struct profileStatus = new PacsUserProfile_Struct();
                //pk
                var pk = GetXmlValueString(item1, X_PK);
                profileStatus.pk = String2Decimal(pk);

                //Description
                var desc = GetXmlValueString(item1,X_DESC);
                profileStatus.desc = desc;

                _pacsUserProfileCol.Add(profileStatus);
            }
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
                AddProfiles(ref doc, ref commandNode);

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
                if (CommandId == DraneRenRemoteCmd.GetPacsUserProfileRespCmd)
                {
                    int status = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)status;

                    var listXmlStuff =
                        from el in abstracts.Elements(X_LIST)
                        select el;

                    // Profiles are read only when exactly one X_LIST wrapper exists; with zero, or
                    // two or more, GetProfiles is not called and the list keeps whatever it held
                    // before, which is the constructor's empty list on a fresh instance.
                    var xmlStuff2 = listXmlStuff.ToArray();
                    if (xmlStuff2.Length == 1)
                    {
                        GetProfiles(ref xmlStuff2[0]);
                    }
                    
                }
                else
                {
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // Any exception, including one thrown from GetProfiles, marks the message Fail
                // with Unknown endpoints.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
        #endregion
    }
}
