/*
 * Holds one conference participant's id, user name and institution name, and has no XML code of
 * its own. Its copy constructor falls back to zero and empty strings when it is given null.
 */
namespace ZalsaNex
{
    [System.Serializable]
    public class ConfParticipant
    {
        public decimal _userId;
        public string _userName;
        public string _institutionName;

        private void InitObject()
        {
            _userId = 0;
            _userName = "";
            _institutionName = "";
        }

        public ConfParticipant()
        {
            InitObject();
        }

        public ConfParticipant(decimal userId, string userName, string instName)
        {
            _userId = userId;
            _userName = userName;
            // The arguments are stored as given, including null strings, because this constructor
            // does not call InitObject.
            _institutionName = instName;
        }

        public ConfParticipant(ConfParticipant cp)
        {
            if (cp != null)
            {
                _institutionName = cp._institutionName;
                _userId = cp._userId;
                _userName = cp._userName;
            }
            else
            {
                InitObject();
            }

        }

    }
}
