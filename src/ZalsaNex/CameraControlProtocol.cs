namespace ZalsaNex
{
    /// <summary>
    /// Note: Add enums after the last non-Unused enum, unless requirements
    /// dictate otherwise. This is to insure that the enum values do not change across releases. The "Unused#" may
    /// be replaced with actual (new) enums in upcoming release without causing change to existing enums. "TotalNumber"
    /// enum is used for validation. Enums in mixed case or lower case may be reused for local names.
    /// </summary>
    public enum CameraControlProtocol : int
    {
        /// <summary>
        /// Unknown is 0, the default. Add new protocols after Telnet so SSH stays 1 and Telnet 2.
        /// </summary>
        Unknown = 0,
        SSH,
        Telnet
    }
}
