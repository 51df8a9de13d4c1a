/*
 * Result codes for adding a user; no member has value 2.
 */
namespace ZalsaNex
{
    public enum AddUserFailureEnum : int
    {
        NoError = 0,
        UnknownError = 1,
        UserAlreadyExists = 3,
    };
}
