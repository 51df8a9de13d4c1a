/*
 * Window visibility states; Unused3 to Unused5 hold values 3 to 5.
 */
namespace ZalsaNex
{
    public enum ApplicationVisibilityState : int
    {
        Unknown = 0,
        Hidden,
        Visible,
        Unused3,
        Unused4,
        Unused5
    };
}
