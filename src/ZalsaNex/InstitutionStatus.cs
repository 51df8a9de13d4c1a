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

        public int CompareTo(InstitutionStatus obj)
        {
            String objStr1 = this.InstName + this.Pk.ToString();
            String objStr2 = obj.InstName + obj.Pk.ToString();
            return objStr1.CompareTo(objStr2);
        }
    }
}
