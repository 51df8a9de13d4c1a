namespace ZalsaNex
{
    /// <summary>
    /// Note: Add enums after the last non-Unused enum (i.e, before the TotalNumber enum), unless requirements
    /// dictate otherwise. This is to insure that the enum values do not change across releases. The "Unused#" may
    /// be replaced with actual (new) enums in upcoming release without causing change to existing enums. "TotalNumber"
    /// enum is used for validation and array/vector creation. Enums in mixed case or lower case may be reused for local names.
    /// </summary>
    public enum ApplicationEndpoint : int
    {
        Unknown = 0,
        AuthenticationServer,
        NotificationSubscriber,
        ManagementApplication,
        eNcounterConnection_Local,
        eNcounterConnection,
        eNcounterShell_Local,
        eNcounterShell,
        Mercury_Local,
        Mercury,
        WSR,
        DraneRen,
        Pelco_Local,
        Pelco,
        eNcounterRunner_Local,
        ECGManager,
        ECGManager_Local,
        DraneRen_Local,
        EnterpriseEmailAdapter_Local,
        MelPDBCom_Local,
        MelPDBCom,
        CameraControlMgr,
        CameraControlMgr_Local,
        PelcoGUI_Local,
        PelcoGUI,
        EncounterConnectionLite,
        EncounterConnectionLite_Local,
        EncounterConnectLauncher_Local,
        CVLLauncher_Local,
        eNcounterServerEnterprise,
        eNcounterServerEnterprise_Local,
        /// <summary>
        /// Unused31 to Unused60 reserve values 31 to 60. Replace one with a new endpoint rather
        /// than inserting, so existing numbers stay stable.
        /// </summary>
        Unused31,
        Unused32, Unused33, Unused34, Unused35, Unused36, Unused37, Unused38, Unused39, 
        Unused40, Unused41, Unused42, Unused43, Unused44, Unused45, Unused46, Unused47, 
        Unused48, Unused49, Unused50, Unused51, Unused52, Unused53, Unused54, Unused55, 
        Unused56, Unused57, Unused58, Unused59, Unused60, 
        /// <summary>
        /// TotalNumber is 61 and sizes per-endpoint arrays. Local and remote variants are not in a
        /// consistent order, so never derive one from the other by offset.
        /// </summary>
        TotalNumber // Must be the last enum
    }
}
