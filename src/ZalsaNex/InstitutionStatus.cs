/*
 * Holds one institution's name and key, as listed in GetInstitutionsResp, and orders entries by
 * name, then by key.
 */
using System;

namespace ZalsaNex
{
    [Serializable]
    public class InstitutionStatus : IComparable<InstitutionStatus>
    {
        public String InstName
        {
            get;
            set;
        }

        public Decimal Pk
        {
            get;
            set;
        }

        public InstitutionStatus()
        {
            InstName = "";
            Pk = 0;
        }

        public InstitutionStatus(String name, Decimal pk)
        {
            InstName = name;
            Pk = pk;
        }

        /// <summary>
        /// Example: ("Alpha", 5) against ("Alpha", 2) compares the names as equal, then 5 against
        /// 2, so the first sorts after; obj must not be null.
        /// </summary>
        public int CompareTo(InstitutionStatus obj)
        {
            int nameOrder = String.Compare(this.InstName, obj.InstName);
            return nameOrder != 0 ? nameOrder : this.Pk.CompareTo(obj.Pk);
        }
    }
}
