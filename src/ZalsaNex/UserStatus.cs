/*
 * Holds one user's name, key, online status, devices, profile key and address, and sorts users so
 * that any non-zero status comes before zero, then by name.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


namespace ZalsaNex
{
    [Serializable]
    public class UserStatus : IComparable<UserStatus>
    {
        public String UserName { get; set; }
        public decimal UserPk { get; set; }
        public OnlineStatus status { get; set; }
        public List<DeviceItem> Devices { get; set; }
        public decimal pacsUserProfilePk { get; set; }
        public String address { get; set; }

        /// <summary>
        /// Prefixes "a" for any non-zero status and "b" for zero, then compares the strings; status
        /// 1 "Zoe" gives "aZoe", which sorts before status 0 "Adam" as "bAdam".
        /// </summary>
        public int CompareTo(UserStatus obj)
        {
            String str1 = "";
            if (this.status != 0)
                str1 = "a" + this.UserName;
            else
                str1 = "b" + this.UserName;            

            String obj_str = "";
            if (obj.status != 0)
                obj_str = "a" + obj.UserName;
            else
                obj_str = "b" + obj.UserName;

            return str1.CompareTo(obj_str);
        }
    }
}
