/*
 * Defines a notification that a group changed, carrying old and new names, group and institution
 * pks, a description and an UpdateNotifType. Most fields are written under generic tag elements:
 * tag1 holds the old name, tag2 the new name, tag3 the institution pk and tag4 the notification
 * type as an integer. The group pk uses the pk element and the description the desc element.
 * InitfromXmlInternal reads each field back by the same element name, so both methods must change
 * together whenever a field is added or a tag is reassigned.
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
    public class GroupUpdateNotif : BaseMessage<GroupUpdateNotif>
    {
        /// constructor...
        public GroupUpdateNotif() : base()
        {
            this.CommandId = DraneRenRemoteCmd.GroupUpdateNotifCmd;

            this.SourceEndpoint = ApplicationEndpoint.Unknown;
            this.DestinationEndpoint = ApplicationEndpoint.Unknown;

            // Strings start empty and pks at zero, so a fresh instance serializes without null
            // text; NotifType starts as None.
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

            // Init does not set StatusResultId, so GetXml writes whatever status the object
            // already has.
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
                // Any exception yields null rather than a partial document.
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
                    // The status is cast without a range check, as in the other messages.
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
                // A failed read leaves fields assigned before the failure in place, then sets
                // Unknown endpoints and the Fail result.
                Debug.Print("Exception in InitFromXMLInternal():" + ex.ToString());
                this.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
