/*
 * C2 states take values 0 to 3; Unused_4 to Unused_7 reserve 4 to 7.
 */
namespace ZalsaNex
{
    public enum C2StatesEnum : int
    {
        INITIALIZING = 0,
        READY,
        INSESSION,
        NOTRUNNING,
        Unused_4,
        Unused_5,
        Unused_6,
        Unused_7
    }
}
