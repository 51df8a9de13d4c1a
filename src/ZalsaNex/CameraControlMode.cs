namespace ZalsaNex
{
    /// <summary>
    /// Note: Add enums after the last non-Unused enum (i.e, before the TotalNumber enum), unless requirements
    /// dictate otherwise. This is to insure that the enum values do not change across releases. The "Unused#" may
    /// be replaced with actual (new) enums in upcoming release without causing change to existing enums. "TotalNumber"
    /// enum is used for validation and array/vector creation. Enums in mixed case or lower case may be reused for local names.
    /// </summary>
    public enum CameraControlMode : int
    {
        /// <summary>
        /// Pelco is 0, so a default value means Pelco; there is no Unknown member.
        /// </summary>
        Pelco = 0,
        Logitech,
        Cisco,
        Polycom, 
        /// <summary>
        /// TotalNumber is 4 with no Unused reserve, so append new modes just before it.
        /// </summary>
        TotalNumber // Must be the last enum
    }
}
