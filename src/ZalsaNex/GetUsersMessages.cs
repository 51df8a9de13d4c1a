/*
 * Defines the request and response pair for fetching a group's users and their device states as
 * XML messages. GetUsersReq carries a session token plus institution and group names. GetUsersResp
 * carries the group's pk and a list of UserStatus entries, each with its devices. Each class fills
 * its fields through Init, writes them with GetXml as named child elements under the command node,
 * and rebuilds them in InitfromXmlInternal after checking the command id. The response's user list
 * is written by AddUsers and read back by GetUsers, which pair device names and states by
 * position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Diagnostics;

namespace ZalsaNex
{
    [Serializable()]
    public class GetUsersReq : BaseMessage<GetUsersReq>
    {
        /// <summary>
        /// Sent as text via Guid.ToString and parsed back with GetXmlValueGuid; it stays Guid.Empty
        /// until Init or InitfromXmlInternal sets it.
        /// </summary>
        public Guid _SessionToken;

        public string InstitutionN;
        public string GroupN;

        /// constructor...
        public GetUsersReq() : base()
        {
            // The command id is fixed here, so GetXml writes GetUsersReqCmd and
            // InitfromXmlInternal accepts only that id.
            this.CommandId = DraneRenRemoteCmd.GetUsersReqCmd;

            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;

            _SessionToken = Guid.Empty;

            // Both names start as empty strings, so a default instance serializes with blank name
            // elements.
            InstitutionN = "";
            GroupN = "";
        }
     

        ///////////////////////////////////////////////
        public void Init(ApplicationEndpoint sourceEndpoint,
                ApplicationEndpoint destinationEndpoint,
                Guid sessionToken,
                string instN,
                string groupN)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            _SessionToken = sessionToken;

            InstitutionN = instN;
            GroupN = groupN;

            // A request carries no result yet, so each call to Init resets the status to NoStatus.
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        public override byte[] GetTransportByteStream()
        {
            // Passes this instance to the base GetByteStream helper; the type parameter of
            // BaseMessage is this class.
            return GetByteStream(this);
        }

        public override byte[] GetXml()
        {
            // Builds the document with the command id, status, token and the two names as child
            // elements of the command node, then converts it to bytes.
            byte[] ret = null;
            XmlDocument doc = null;
            XmlNode commandNode = null;

            try
            {
                // create the msg as xml, using the args...
                CreateInitialXml(ref doc, ref commandNode);

                // add commandId
                AddXmlElementLevel2(ref doc, ref commandNode, X_COMMAND_ID, CommandId2Str());

                // add status
                AddXmlElementLevel2(ref doc, ref commandNode, X_STATUS, StatusResultId2Str());

                // add token
                AddXmlElementLevel2(ref doc, ref commandNode, X_TOKEN, _SessionToken.ToString());

                //add institution name
                AddXmlElementLevel2(ref doc, ref commandNode, X_INSTNAME, InstitutionN);

                //add group name
                AddXmlElementLevel2(ref doc, ref commandNode, X_GROUPNAME, GroupN);
                    
                // convert the document to bytes
                ret = XmlDocument2ByteArray(doc);
            }
            catch
            {
                // Any exception in these steps is swallowed, so the null return is the only sign
                // of failure and callers must check for it before sending.
                ret = null;
            }

            return ret;
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // CommandId is stored before the check, so even a mismatched id stays on the
                // object next to the Fail result.
                CommandId = cmd;

                // Only this class's own command id is accepted; any other id takes the else
                // branch.
                if (CommandId == DraneRenRemoteCmd.GetUsersReqCmd)
                {
                    // status 
                    int statusId = GetXmlValueInt(abstracts, X_STATUS);
                    // The integer is cast to the enum without a range check, so an unknown number
                    // becomes an undefined DraneRenRemoteCmdResult value rather than an error.
                    StatusResultId = (DraneRenRemoteCmdResult)statusId;

                    // token, institution and group names
                    _SessionToken = GetXmlValueGuid(abstracts, X_TOKEN);

                    // Elements are looked up by name, so their order in the XML does not matter.
                    // If a later read throws, fields assigned before it keep their new values.
                    InstitutionN = GetXmlValueString(abstracts, X_INSTNAME);
                    GroupN = GetXmlValueString(abstracts, X_GROUPNAME);
                    
                }
                else
                {
                    // this commandId is invalid..
                    this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch (Exception ex)
            {
                // The exception only goes to debug output; the caller learns of the failure
                // through the Fail result passed to Init.
                Debug.Print("Exception in InitFromXMLInternal():" + ex.ToString());
                this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }

    [Serializable()]
    public class GetUsersResp : BaseMessage<GetUsersResp>
    {
        /// constructor...
        public GetUsersResp() : base()
        {
            this.CommandId = DraneRenRemoteCmd.GetUsersRespCmd;
            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;

            // GroupPk starts at 0 and the user list as an empty list, so a fresh response
            // serializes an empty list element.
            GroupPk = 0;
            _UserStatusCol = new List<UserStatus>();
        }
      

        public decimal GroupPk;
        /// <summary>
        /// Init stores the caller's list itself, not a copy, and GetUsers replaces it with a new
        /// list when reading.
        /// </summary>
        public List<UserStatus> _UserStatusCol;
   
        ///////////////////////////////////////////////
        public void Init(ApplicationEndpoint sourceEndpoint,
                ApplicationEndpoint destinationEndpoint,
                DraneRenRemoteCmdResult statusResultId,
                decimal groupPk,
                List<UserStatus> userStatusCol)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this.StatusResultId = statusResultId;

            GroupPk = groupPk;
            _UserStatusCol = userStatusCol;
        }

      
        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }


        /// <summary>
        /// Adds a list element to the command node holding one user element per user.
        /// Each user element holds the name, the pk, the state (tag1) and,
        /// for each device, its name (tag2) followed by its state (tag3).
        /// </summary>
        private void AddUsers(ref XmlDocument doc, ref XmlNode commandNode)
        {
            // The list element is appended even when the collection is null or empty, so the
            // receiver always finds one list element and reads zero users from it.
            XmlNode listNode = doc.CreateElement(X_LIST);

            if (_UserStatusCol != null && _UserStatusCol.Count > 0)
            {
                foreach (UserStatus userStatus in _UserStatusCol)
                {
                    XmlNode userNode = doc.CreateElement(X_USER);

                    XmlNode usernameNode = doc.CreateElement(X_USERNAME);
                    usernameNode.AppendChild(doc.CreateTextNode(userStatus.UserName));
                    userNode.AppendChild(usernameNode);

                    XmlNode uid_node = doc.CreateElement(X_USERPK);
                    uid_node.AppendChild(doc.CreateTextNode(userStatus.UserPk.ToString()));
                    userNode.AppendChild(uid_node);

                    XmlNode state_node = doc.CreateElement(X_TAG1);
                    // The OnlineStatus enum is written as its integer value, which GetUsers casts
                    // back.
                    state_node.AppendChild(doc.CreateTextNode(((int)userStatus.status).ToString()));
                    userNode.AppendChild(state_node);

                    // Names and states are interleaved per device. For example, devices A (true)
                    // and B (false) give tag2 A, tag3 True, tag2 B, tag3 False, and the reader
                    // pairs them by the document order of each tag.
                    foreach (DeviceItem devItem in userStatus.Devices)
                    {
                        XmlNode devName_node = doc.CreateElement(X_TAG2);
                        devName_node.AppendChild(doc.CreateTextNode(devItem.DeviceName));
                        userNode.AppendChild(devName_node);

                        XmlNode devState_node = doc.CreateElement(X_TAG3);
                        // bool.ToString gives True or False, which Convert.ToBoolean parses on the
                        // receiving side.
                        devState_node.AppendChild(doc.CreateTextNode(devItem.DeviceState.ToString()));
                        userNode.AppendChild(devState_node);
                    }

                    listNode.AppendChild(userNode);
                }
            }
            
            commandNode.AppendChild(listNode);
        }


        /// <summary>
        /// Reads the user elements of the list node into _UserStatusCol.
        /// Each user holds the name, the pk, the state (tag1), the device names (tag2)
        /// and the device states (tag3); the states are applied only when
        /// their count matches the count of device names.
        /// </summary>
        private void GetUsers(ref XElement listNode)
        {
            // Any earlier list is dropped, so reading into the same object twice does not append
            // duplicate users.
            _UserStatusCol = null;
            _UserStatusCol = new List<UserStatus>();

            IEnumerable<XElement> userList =
                from el in listNode.Elements(X_USER)
                select el;

            foreach (XElement user in userList)
            {
                UserStatus newUserStatus = new UserStatus();

                newUserStatus.UserName = GetXmlValueString(user, X_USERNAME);
                // The pk is read back as a decimal, matching UserPk written with ToString.
                newUserStatus.UserPk = GetXmlValueDecimal(user, X_USERPK);
                newUserStatus.status = (OnlineStatus)GetXmlValueInt(user, X_TAG1);

                newUserStatus.Devices = new List<DeviceItem>();

                IEnumerable<XElement> devNames =
                    from el in user.Elements(X_TAG2)
                    select el;
                foreach (XElement devName in devNames)
                {
                    // Each device starts with state false and keeps it unless matching states are
                    // found below.
                    newUserStatus.Devices.Add(new DeviceItem(devName.Value, false));
                }

                IEnumerable<XElement> devStates =
                    from el in user.Elements(X_TAG3)
                    select el;
                List<XElement> devStatesList = devStates.ToList();
                // States are applied only when there is exactly one tag3 per tag2. With 2 names
                // and 1 state, both devices of that user keep false instead of being paired by
                // guess.
                if (devStatesList.Count == newUserStatus.Devices.Count)
                {
                    int i = 0;
                    foreach (XElement devState in devStatesList)
                    {
                        // Position i pairs the i-th state with the i-th name, in the order
                        // AddUsers wrote them. A value that is not True or False makes
                        // Convert.ToBoolean throw, which ends in the Fail path.
                        newUserStatus.Devices[i].DeviceState = Convert.ToBoolean(devState.Value);
                        i++;
                    }
                }

                _UserStatusCol.Add(newUserStatus);
            }
        }

     
        public override byte[] GetXml()
        {
            // Writes the command id, status and group pk, then hands the user list to AddUsers; as
            // in the request, any exception makes it return null.
            byte[] ret = null;
            XmlDocument doc = null;
            XmlNode commandNode = null;

            try
            {
                // create the msg as xml, using the args...
                CreateInitialXml(ref doc, ref commandNode);

                // add commandId
                AddXmlElementLevel2(ref doc, ref commandNode, X_COMMAND_ID, CommandId2Str());

                // add status
                AddXmlElementLevel2(ref doc, ref commandNode, X_STATUS, StatusResultId2Str());

                //add groupPk
                AddXmlElementLevel2(ref doc, ref commandNode, X_PK, GroupPk.ToString());

                //add the users
                AddUsers(ref doc, ref commandNode);
                
                // convert the document to bytes
                ret = XmlDocument2ByteArray(doc);
            }
            catch
            {
                ret = null;
            }

            return ret;
        }



        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                // Stored before the check, as in the request, so a wrong id is still visible on
                // the object.
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.GetUsersRespCmd)
                {
                    // status 
                    int statusId = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusId;

                    //group Pk
                    GroupPk = GetXmlValueDecimal(abstracts, X_PK);
                    
                    //user list
                    XElement listNode = abstracts.Element(X_LIST);

                    // A missing list element leaves _UserStatusCol as it was, which for a fresh
                    // instance is the constructor's empty list.
                    if (listNode != null)
                    {
                        GetUsers(ref listNode);
                    }
                }
                else
                {
                    // this commandId is invalid..
                    this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch (Exception ex)
            {
                // Reader failures, including a malformed device state, end here with only a debug
                // print and the Fail result.
                Debug.Print("Exception in InitFromXMLInternal():" + ex.ToString());
                this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
