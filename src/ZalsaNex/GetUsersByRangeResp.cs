/*
 * A response that carries an institution key, a count and a list of user status records, converted
 * to XML bytes and back. The institution key and the count are written as single elements. One
 * user element per record is then appended directly under the command node, with no wrapping list.
 * On receipt, every user element under the command node is read; an unreadable user is dropped and
 * the others are kept, while any other read error turns the whole message into a Fail.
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
    /// <summary>
    /// Holds the data of one reply; all three payload fields are public and are set either by Init
    /// or by parsing.
    /// </summary>
    [Serializable()]
    public class GetUsersByRangeResp : BaseMessage<GetUsersByRangeResp>
    {
        /// constructor...
        public GetUsersByRangeResp() : base()
        {
            // The command id is set at construction, so even an object never passed to Init
            // serialises as this response type.
            this.CommandId = DraneRenRemoteCmd.GetUsersByRangeRespCmd;

            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;

            // -1 marks an institution key that has not been set yet; the user list starts empty
            // and the count starts at zero.
            institutionPk = -1;
            userCol = new List<UserStatus>();
            fullcount = 0;
        }
         
        
        /// <summary>
        /// Written under X_PK and read back as a decimal.
        /// </summary>
        public decimal institutionPk;
        /// <summary>
        /// Records written one per user element; Init stores the caller's list by reference.
        /// </summary>
        public List<UserStatus> userCol;
        /// <summary>
        /// Written under X_TAG1 separately from the users, and nothing in this class ties it to
        /// userCol.Count.
        /// </summary>
        public int fullcount;
        
        ///////////////////////////////////////////////
        public void Init(ApplicationEndpoint sourceEndpoint,
                ApplicationEndpoint destinationEndpoint,
                DraneRenRemoteCmdResult statusResultId,
                decimal instPk,
                List<UserStatus> users,
                int fullc)
        {
            // All six values come from the caller, the status included; nothing here checks that
            // fullc agrees with the list size.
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
            // A null or empty list writes no user elements, and the reader turns that back into an
            // empty list.
            if (userCol != null && userCol.Count > 0)
            {
                foreach (UserStatus userStatus in userCol)
                {
                    XmlNode userNode = doc.CreateElement(X_USER);
                    // The user element is attached first and filled afterwards; because it is a
                    // reference, it still receives the children appended below.
                    commandNode.AppendChild(userNode);

                    XmlNode usernameNode = doc.CreateElement(X_USERNAME);
                    usernameNode.AppendChild(doc.CreateTextNode(userStatus.UserName));
                    userNode.AppendChild(usernameNode);

	                XmlNode puid_node = doc.CreateElement(X_USERPK);
                    // Decimal keys are written with ToString and read back with
                    // GetXmlValueDecimal.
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
            // Replaces any earlier list, so users from a previous parse are not carried over.
            userCol = null;
            userCol = new List<UserStatus>();

            // Reads every X_USER child of the command element, which matches AddUsers writing them
            // there with no list wrapper.
            IEnumerable<XElement> userList =
                from el in abstracts.Elements(X_USER)
                select el;

            foreach (XElement user in userList)
            {
                // Each user is parsed inside its own try, so a bad key or a missing element drops
                // only that user and the rest of the list still loads.
                try
                {
                    UserStatus newUserStatus = new UserStatus();

                    String userName = GetXmlValueString(user, X_USERNAME);
                    newUserStatus.UserName = userName;
                    newUserStatus.UserPk = GetXmlValueDecimal(user, X_USERPK);
                    newUserStatus.pacsUserProfilePk = GetXmlValueDecimal(user, X_PACSUSERPROFILEPK);
                    String address = GetXmlValueString(user, X_IPADDRESS);
                    newUserStatus.address = address;

                    // A user is added only after all four fields have been read, so a partly read
                    // user never enters the list.
                    userCol.Add(newUserStatus);
                }
                catch
                {
                }
            }
        }


        /// <summary>
        /// Elements are written in the order command id, status, institution key, count, then the
        /// users; the method returns null if any step throws.
        /// </summary>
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


        /// <summary>
        /// Fills the response from the parsed command element; the command id is stored before the
        /// check, so a mismatched message keeps the id it arrived with.
        /// </summary>
        protected override void InitfromXmlInternal(XElement abstracts, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;

                if (CommandId == DraneRenRemoteCmd.GetUsersByRangeRespCmd)
                {
                    // status 
                    int statusId = GetXmlValueInt(abstracts, X_STATUS);
                    // The status integer is cast to the result enum without checking that it is a
                    // defined member.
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
                // Debug.Print produces output only in builds with DEBUG defined; in other builds
                // the exception leaves no trace beyond the Fail status set below.
                Debug.Print("Exception in InitFromXMLInternal():" + ex.ToString());
                this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
