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
    public class GetUsersByRangeResp : BaseMessage<GetUsersByRangeResp>
    {
        /// constructor...
        public GetUsersByRangeResp() : base()
        {
            this.CommandId = DraneRenRemoteCmd.GetUsersByRangeRespCmd;

            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;

            institutionPk = -1;
            userCol = new List<UserStatus>();
            fullcount = 0;
        }
         
        
        public decimal institutionPk;
        public List<UserStatus> userCol;
        public int fullcount;
        
        ///////////////////////////////////////////////
        public void Init(ApplicationEndpoint sourceEndpoint,
                ApplicationEndpoint destinationEndpoint,
                DraneRenRemoteCmdResult statusResultId,
                decimal instPk,
                List<UserStatus> users,
                int fullc)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this.StatusResultId = statusResultId;

            institutionPk = instPk;
            userCol = users;
            fullcount = fullc;
        }
    
        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }


        /// <summary>
        /// Adds one user element per user directly to the command node,
        /// each holding the user name, the user pk, the pacs user profile pk
        /// and the ip address.
        /// </summary>
        private void AddUsers(ref XmlDocument doc, ref XmlNode commandNode)
        {
            if (userCol != null && userCol.Count > 0)
            {
                foreach (UserStatus userStatus in userCol)
                {
                    XmlNode userNode = doc.CreateElement(X_USER);
                    commandNode.AppendChild(userNode);

                    XmlNode usernameNode = doc.CreateElement(X_USERNAME);
                    usernameNode.AppendChild(doc.CreateTextNode(userStatus.UserName));
                    userNode.AppendChild(usernameNode);

	                XmlNode puid_node = doc.CreateElement(X_USERPK);
                    puid_node.AppendChild(doc.CreateTextNode(userStatus.UserPk.ToString()));
                    userNode.AppendChild(puid_node);

                    XmlNode profPK_node = doc.CreateElement(X_PACSUSERPROFILEPK);
                    profPK_node.AppendChild(doc.CreateTextNode(userStatus.pacsUserProfilePk.ToString()));
                    userNode.AppendChild(profPK_node);

                    XmlNode ipAddr_node = doc.CreateElement(X_IPADDRESS);
                    ipAddr_node.AppendChild(doc.CreateTextNode(userStatus.address));
                    userNode.AppendChild(ipAddr_node);
                }
            }
        }


        /// <summary>
        /// Reads the user elements of the node into userCol;
        /// a user that cannot be read is skipped.
        /// </summary>
        private void GetUsers(ref XElement abstracts)
        {
            userCol = null;
            userCol = new List<UserStatus>();

            IEnumerable<XElement> userList =
                from el in abstracts.Elements(X_USER)
                select el;

            foreach (XElement user in userList)
            {
                try
                {
                    UserStatus newUserStatus = new UserStatus();

                    String userName = GetXmlValueString(user, X_USERNAME);
                    newUserStatus.UserName = userName;
                    newUserStatus.UserPk = GetXmlValueDecimal(user, X_USERPK);
                    newUserStatus.pacsUserProfilePk = GetXmlValueDecimal(user, X_PACSUSERPROFILEPK);
                    String address = GetXmlValueString(user, X_IPADDRESS);
                    newUserStatus.address = address;

                    userCol.Add(newUserStatus);
                }
                catch
                {
                }
            }
        }


        public override byte[] GetXml()
        {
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

                //add institution PK
                AddXmlElementLevel2(ref doc, ref commandNode, X_PK, institutionPk);

                //add full Count
                AddXmlElementLevel2(ref doc, ref commandNode, X_TAG1, fullcount);
                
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
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.GetUsersByRangeRespCmd)
                {
                    // status 
                    int statusId = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusId;

                    //institution Pk
                    institutionPk = GetXmlValueDecimal(abstracts, X_PK);
                    //full Count
                    fullcount = GetXmlValueInt(abstracts, X_TAG1);
                    
                    //user list
                    GetUsers(ref abstracts);
                }
                else
                {
                    // this commandId is invalid..
                    this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch (Exception ex)
            {
                Debug.Print("Exception in InitFromXMLInternal():" + ex.ToString());
                this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }

    [Serializable()]
    public class GetUsersReq : BaseMessage<GetUsersReq>
    {
        public Guid _SessionToken;

        public string InstitutionN;
        public string GroupN;

        /// constructor...
        public GetUsersReq() : base()
        {
            this.CommandId = DraneRenRemoteCmd.GetUsersReqCmd;

            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;

            _SessionToken = Guid.Empty;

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

            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        public override byte[] GetXml()
        {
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
                ret = null;
            }

            return ret;
        }

        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.GetUsersReqCmd)
                {
                    // status 
                    int statusId = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusId;

                    // token, institution and group names
                    _SessionToken = GetXmlValueGuid(abstracts, X_TOKEN);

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

            GroupPk = 0;
            _UserStatusCol = new List<UserStatus>();
        }
      

        public decimal GroupPk;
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
                    state_node.AppendChild(doc.CreateTextNode(((int)userStatus.status).ToString()));
                    userNode.AppendChild(state_node);

                    foreach (DeviceItem devItem in userStatus.Devices)
                    {
                        XmlNode devName_node = doc.CreateElement(X_TAG2);
                        devName_node.AppendChild(doc.CreateTextNode(devItem.DeviceName));
                        userNode.AppendChild(devName_node);

                        XmlNode devState_node = doc.CreateElement(X_TAG3);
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
            _UserStatusCol = null;
            _UserStatusCol = new List<UserStatus>();

            IEnumerable<XElement> userList =
                from el in listNode.Elements(X_USER)
                select el;

            foreach (XElement user in userList)
            {
                UserStatus newUserStatus = new UserStatus();

                newUserStatus.UserName = GetXmlValueString(user, X_USERNAME);
                newUserStatus.UserPk = GetXmlValueDecimal(user, X_USERPK);
                newUserStatus.status = (OnlineStatus)GetXmlValueInt(user, X_TAG1);

                newUserStatus.Devices = new List<DeviceItem>();

                IEnumerable<XElement> devNames =
                    from el in user.Elements(X_TAG2)
                    select el;
                foreach (XElement devName in devNames)
                {
                    newUserStatus.Devices.Add(new DeviceItem(devName.Value, false));
                }

                IEnumerable<XElement> devStates =
                    from el in user.Elements(X_TAG3)
                    select el;
                List<XElement> devStatesList = devStates.ToList();
                if (devStatesList.Count == newUserStatus.Devices.Count)
                {
                    int i = 0;
                    foreach (XElement devState in devStatesList)
                    {
                        newUserStatus.Devices[i].DeviceState = Convert.ToBoolean(devState.Value);
                        i++;
                    }
                }

                _UserStatusCol.Add(newUserStatus);
            }
        }

     
        public override byte[] GetXml()
        {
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
                Debug.Print("Exception in InitFromXMLInternal():" + ex.ToString());
                this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }

    [Serializable()]
    public class GroupNameChangedMsg : BaseMessage<GroupNameChangedMsg>
    {
        /// constructor...
        public GroupNameChangedMsg() : base()
        {
            this.CommandId = DraneRenRemoteCmd.GroupNameChangedMsg;

            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
        }
      

        public string newGroupName;
     
        
        ///////////////////////////////////////////////
        public void Init(ApplicationEndpoint sourceEndpoint,
                ApplicationEndpoint destinationEndpoint,
                string newName)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;

            newGroupName = newName;
        }
    

        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        public override byte[] GetXml()
        {
            byte[] ret = null;
            XmlDocument doc = null;
            XmlNode commandNode = null;

            try
            {
                // create the msg as xml, using the args...
                CreateInitialXml(ref doc, ref commandNode);

                // add commandId
                AddXmlElementLevel2(ref doc, ref commandNode, X_COMMAND_ID, CommandId2Str());

                //add NewGroup
                AddXmlElementLevel2(ref doc, ref commandNode, X_GROUPNAME, newGroupName);
                    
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
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.GroupNameChangedMsg)
                {
                    // newGroupName
                    newGroupName = GetXmlValueString(abstracts, X_GROUPNAME);
                    
                }
                else
                {
                    // this commandId is invalid..
                    this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch (Exception ex)
            {
                Debug.Print("Exception in InitFromXMLInternal():" + ex.ToString());
                this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }

    [Serializable()]
    public class GroupUpdateNotif : BaseMessage<GroupUpdateNotif>
    {
        /// constructor...
        public GroupUpdateNotif() : base()
        {
            this.CommandId = DraneRenRemoteCmd.GroupUpdateNotifCmd;

            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;

            old_GroupName = "";
            GroupName = "";
            GroupPk = 0;
            InstitutionPk = 0;
            GroupDescription = "";

            NotifType = UpdateNotifType.None;
        }


        public string old_GroupName;
        public string GroupName;
        public decimal GroupPk;
        public decimal InstitutionPk;

        public string GroupDescription;
        public UpdateNotifType NotifType;


        ///////////////////////////////////////////////
        public void Init(ApplicationEndpoint sourceEndpoint,
                ApplicationEndpoint destinationEndpoint,
                string old_name,
                string new_name,
                decimal groupPk,
                decimal instPk,
                string description,
                UpdateNotifType notifType)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;

            old_GroupName = old_name;
            GroupName = new_name;
            GroupPk = groupPk;
            InstitutionPk = instPk;
            GroupDescription = description;

            NotifType = notifType;
        }


        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        public override byte[] GetXml()
        {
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

                // add old_groupName
                AddXmlElementLevel2(ref doc, ref commandNode, X_TAG1, old_GroupName);

                //add newGroupName
                AddXmlElementLevel2(ref doc, ref commandNode, X_TAG2, GroupName);

                //add groupPK
                AddXmlElementLevel2(ref doc, ref commandNode, X_PK,GroupPk.ToString()); 
                
                //add instPK
                AddXmlElementLevel2(ref doc, ref commandNode, X_TAG3, InstitutionPk.ToString());
                
                //add notifType
                AddXmlElementLevel2(ref doc, ref commandNode, X_TAG4, ((int)NotifType).ToString());

                //add Description
                AddXmlElementLevel2(ref doc, ref commandNode, X_DESC, GroupDescription);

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
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.GroupUpdateNotifCmd)
                {

                    // status 
                    int statusId = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusId;

                    // old_GroupName
                    old_GroupName = GetXmlValueString(abstracts, X_TAG1);

                    // newGroupName
                    GroupName = GetXmlValueString(abstracts, X_TAG2);

                    // groupPk
                    GroupPk = GetXmlValueDecimal(abstracts, X_PK);

                    // instPk
                    InstitutionPk = GetXmlValueDecimal(abstracts, X_TAG3);

                    // descp
                    GroupDescription = GetXmlValueString(abstracts, X_DESC);

                    // notifType
                    NotifType = (UpdateNotifType)GetXmlValueInt(abstracts, X_TAG4);                    
                    
                }
                else
                {
                    // this commandId is invalid..
                    this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch (Exception ex)
            {
                Debug.Print("Exception in InitFromXMLInternal():" + ex.ToString());
                this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
    
    [Serializable()]
    public class HTMLVideoArgsMsg : BaseMessage<HTMLVideoArgsMsg>
    {
        /// constructor...
        public HTMLVideoArgsMsg() : base()
        {
            this.CommandId = DraneRenRemoteCmd.HTMLVideoArgsMsgCmd;

            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;

            _theArgs = "";
        }


        public string _theArgs;


        ///////////////////////////////////////////////
        public void Init(ApplicationEndpoint sourceEndpoint,
                ApplicationEndpoint destinationEndpoint,
                string theArgs)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this.StatusResultId = DraneRenRemoteCmdResult.NoStatus;

            _theArgs = theArgs;
        }
      
        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }


        public override byte[] GetXml()
        {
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

                // add html args
                AddXmlElementLevel2(ref doc, ref commandNode, X_HTMLARGS, _theArgs);
                    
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
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.HTMLVideoArgsMsgCmd)
                {
                    // status 
                    int statusId = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusId;
                    
                    // html args
                    _theArgs = GetXmlValueString(abstracts, X_HTMLARGS);
                    
                }
                else
                {
                    // this commandId is invalid..
                    this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch (Exception ex)
            {
                Debug.Print("Exception in InitFromXMLInternal():" + ex.ToString());
                this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }

    [Serializable()]
    public class InstNameChangedMsg : BaseMessage<InstNameChangedMsg>
    {
        /// constructor...
        public InstNameChangedMsg() : base()
        {
            this.CommandId = DraneRenRemoteCmd.InstNameChangedMsg;

            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
        }


        public string newInstName;


        ///////////////////////////////////////////////
        public void Init(ApplicationEndpoint sourceEndpoint,
                ApplicationEndpoint destinationEndpoint,
                string newName)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;

            newInstName = newName;
        }


        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        public override byte[] GetXml()
        {
            byte[] ret = null;
            XmlDocument doc = null;
            XmlNode commandNode = null;

            try
            {
                // create the msg as xml, using the args...
                CreateInitialXml(ref doc, ref commandNode);

                // add commandId
                AddXmlElementLevel2(ref doc, ref commandNode, X_COMMAND_ID, CommandId2Str());

                //add new institution name
                AddXmlElementLevel2(ref doc, ref commandNode, X_INSTNAME, newInstName);
                    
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
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.InstNameChangedMsg)
                {
                    // new institution name
                    newInstName = GetXmlValueString(abstracts, X_INSTNAME);
                    
                }
                else
                {
                    // this commandId is invalid..
                    this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch (Exception ex)
            {
                Debug.Print("Exception in InitFromXMLInternal():" + ex.ToString());
                this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
    
    [Serializable()]
    public class ImAliveNotif : BaseMessage<ImAliveNotif>
    {
        /// constructor...
        public ImAliveNotif() : base()
        {
            this.CommandId = DraneRenRemoteCmd.ImAliveNotifCmd;

            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
        }

        ///////////////////////////////////////////////
        public void Init(ApplicationEndpoint sourceEndpoint,
                ApplicationEndpoint destinationEndpoint)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
        }

        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        public override byte[] GetXml()
        {
            byte[] ret = null;
            XmlDocument doc = null;
            XmlNode commandNode = null;

            try
            {
                // create the msg as xml, using the args...
                CreateInitialXml(ref doc, ref commandNode);

                // add commandId
                AddXmlElementLevel2(ref doc, ref commandNode, X_COMMAND_ID, CommandId2Str());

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
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.ImAliveNotifCmd)
                {
                    // status 
                    int statusId = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusId;
                }
                else
                {
                    // this commandId is invalid..
                    this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch (Exception ex)
            {
                Debug.Print("Exception in InitFromXMLInternal():" + ex.ToString());
                this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }

    [Serializable()]
    public class GetVersionReq : BaseMessage<GetVersionReq>
    {
        /// constructor...
        public GetVersionReq() : base()
        {
            this.CommandId = DraneRenRemoteCmd.GetVersionReqCmd;

            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;
        }
        

        ///////////////////////////////////////////////
        public void Init(ApplicationEndpoint sourceEndpoint,
                ApplicationEndpoint destinationEndpoint)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;

            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }
      

       
        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }


        public override byte[] GetXml()
        {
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
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.GetVersionReqCmd)
                {
                    // status 
                    int statusId = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusId;
                }
                else
                {
                    // this commandId is invalid..
                    this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch (Exception ex)
            {
                Debug.Print("Exception in InitFromXMLInternal():" + ex.ToString());
                this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }

    [Serializable()]
    public class GetVersionResp : BaseMessage<GetVersionResp>
    {
        /// constructor...
        public GetVersionResp() : base()
        {
            this.CommandId = DraneRenRemoteCmd.GetVersionRespCmd;

            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;

            _version = VersionEnum.Unknown ;
        }

        public VersionEnum _version ;


        ///////////////////////////////////////////////
        public void Init(ApplicationEndpoint sourceEndpoint,
                ApplicationEndpoint destinationEndpoint,
                DraneRenRemoteCmdResult statusResultId,
                VersionEnum version)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this.StatusResultId = statusResultId;

            _version = version;
        }

      
        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }

        private string Version2Str(VersionEnum version)
        {
            return ((int)(version)).ToString();
        }

        public override byte[] GetXml()
        {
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

                // add version
                AddXmlElementLevel2(ref doc, ref commandNode, X_VERSION, Version2Str(_version));
                    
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
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.GetVersionRespCmd)
                {
                    // status 
                    int statusId = GetXmlValueInt(abstracts, X_STATUS);
                    StatusResultId = (DraneRenRemoteCmdResult)statusId;

                    _version = (VersionEnum)GetXmlValueInt(abstracts, X_VERSION);
                }
                else
                {
                    // this commandId is invalid..
                    this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch (Exception ex)
            {
                Debug.Print("Exception in InitFromXMLInternal():" + ex.ToString());
                this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
