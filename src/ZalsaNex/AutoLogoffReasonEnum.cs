namespace ZalsaNex
{
    public enum AutoLogoffReasonEnum : int
    {
        /// <summary>
        /// Unknown is 0, so a default-initialized reason reads as Unknown.
        /// </summary>
        Unknown = 0,
        ServerShutdown,
        DuplicateUserLogon,
        ForcedByAdmin, // General Sign Out menu on Management Application.
    }
}
