/*
 * Actions in a C2 session: move left or right, delete or view an image; Unused_4 to Unused_15
 * reserve values 4 to 15.
 */
namespace ZalsaNex
{
    public enum C2SessionActionEnum : int
    {
        MoveLeft = 0,
        MoveRight,
        DeleteImg,
        ViewImg,
        Unused_4,
        Unused_5,
        Unused_6,
        Unused_7,
        Unused_8,
        Unused_9,
        Unused_10,
        Unused_11,
        Unused_12,
        Unused_13,
        Unused_14,
        Unused_15,
    }
}
