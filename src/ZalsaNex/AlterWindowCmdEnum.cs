/*
 * Two window commands: Contract is 0 and Expand is 1.
 */
namespace ZalsaNex
{
    public enum AlterWindowCmdEnum : int
    {
        Contract = 0,
        Expand,
    };

}
