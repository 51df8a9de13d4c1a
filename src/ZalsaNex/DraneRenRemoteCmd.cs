namespace ZalsaNex
{
    /// <summary>
    /// NoStatus = 0 is what an unset field of this type holds. The rest are implicit, running
    /// Success = 1 to CannotCloseActiveSocketSession = 11, so only appending keeps existing values.
    /// </summary>
    public enum DraneRenRemoteCmdResult
    {
        NoStatus = 0,
        Success,
        Fail,
        InvalidCommand,
        UserNotLoggedIn,
        NotOnCall,
        AccessDenied,
        CalleeOnCall,
        SessionOpen,
        SessionClosed,
        SessionNotOpen,
        CannotCloseActiveSocketSession,
    };

	/// <summary>
	/// Unknown = 0 is the default for an unset value, so Disconnect is 1 and Connect is 2.
	/// </summary>
	public enum ClearStethConnActionEnum
	{
		Unknown = 0,
		Disconnect,
		Connect
	};

	/// <summary>
	/// The placeholders keep the range at 0 to 8, with ClearSteth = 0 and IceCast = 1. Renaming a
	/// placeholder in place adds a type without moving any value.
	/// </summary>
	public enum ClearStethConnTypeEnum
	{
		ClearSteth = 0,
		IceCast,
		placeholder2,
		placeholder3,
		placeholder4,
		placeholder5,
		placeholder6,
		placeholder7,
		placeholder8
	};

	/// <summary>
	/// UnusedN members carry value N, so the range runs 0 to 15. Naming a new error means renaming
	/// one of them rather than inserting a line.
	/// </summary>
	public enum ClearStethConnectErrorEnum
	{
		NoError = 0,
		Seq1NotFound,
		WrongReceiverType,
		Unused3,
		Unused4,
		Unused5,
		Unused6,
		Unused7,
		Unused8,
		Unused9,
		Unused10,
		Unused11,
		Unused12,
		Unused13,
		Unused14,
		Unused15,
	};

	/// <summary>
	/// Unknown = 0 is the default for an unset value. The named settings are 1 to 4, and Unused5
	/// through Unused10 hold 5 to 10.
	/// </summary>
	public enum ClearStethEqEnum
	{
		Unknown = 0,
		HideEqualizer,
		Extended,
		Bell,
		Diaphragm,
		Unused5,
		Unused6,
		Unused7,
		Unused8,
		Unused9,
		Unused10
	};

	/// <summary>
	/// Unknown = 0 is the default for an unset value. Littmann is 3, and a new receiver appended
	/// after it would be 4.
	/// </summary>
	public enum ClearStethRcvrEnum
	{
		Unknown = 0,
		ClearSteth,
		Icecast,
		Littmann
	};

	/// <summary>
	/// Unknown = 0 is the default for an unset value. ConfClosing is 3.
	/// </summary>
	public enum ChangeActionEnum
	{
		Unknown = 0,
		UserAdded,			// user added to conference
		UserLeaving,		// user leaving conference
		ConfClosing
	};

    /// <summary>
    /// Members up to Unused400 are numbered implicitly from InvalidCmd = 0, so a member's value is
    /// its position. Inserting, removing or reordering a member shifts every later value, e.g.
    /// LoginReqCmd is 3, WebServiceLoginReqCmd is 100 and EDPSendECLogRespCmd is 224. Anything that
    /// stores or exchanges these numbers depends on that order.
    /// </summary>
    public enum DraneRenRemoteCmd
    {
        InvalidCmd = 0,

        // pelco command
        PelcoReqCmd,
        PelcoRespCmd,

        // login/logoff
        LoginReqCmd,
        LoginRespCmd,
        LogoffReqCmd,
        LogoffRespCmd,
        GetUsersReqCmd,
        GetUsersRespCmd,

        // call/call accept/call end
        CallReqCmd,
        CallRespCmd,
        CallAcceptReqCmd,
        CallAcceptRespCmd,
        CallEndReqCmd,
        CallEndNotifCmd,
        UserStatusNotifCmd,
        ImAliveNotifCmd,

        // remote control
        ControlSessionMsgCmd,
        ButtonMsgCmd,
        MouseEventMsgCmd,
        DynamicTextMsgCmd,
        DrawingStyleMsgCmd,

        // udp connection
        UdpConnectionReqCmd,
        UdpConnectionRespCmd,
        UdpConnectionEstabMsgCmd,
        UdpTerminateConnMsgCmd,

        /// <summary>
        /// This pair follows UdpTerminateConnMsgCmd (25), so it takes 26 and 27.
        /// </summary>
        GetPelcoFarSideCtrlReqCmd,
        GetPelcoFarSideCtrlRespCmd,

        // other
        PelcoFarSideStatusNotifCmd,
        AutoLogoffNotifCmd,

		///////////////////////////////////////////////////////////
		// User Management

		// Institution
		GetInstitutionsReqCmd,
		GetInstitutionsRespCmd,

		// User
		GetUserAttrReqCmd,
		GetUserAttrRespCmd,

		AddUserReqCmd,
		AddUserRespCmd,
		UpdateUserReqCmd,
		UpdateUserRespCmd,
		DeleteUserReqCmd,
		DeleteUserRespCmd,

		// Institution
		AddInstReqCmd,
		AddInstRespCmd,
		UpdateInstReqCmd,
		UpdateInstRespCmd,
		DeleteInstReqCmd,
		DeleteInstRespCmd,

		// Group
		GetUsersByIGReqCmd,
		GetUsersByIGRespCmd,
		GetUserAccessReqCmd,
		GetUserAccessRespCmd,
		GetUserPkReqCmd,
		GetUserPkRespCmd,
		UserAttrChangedMsg,		// scTabs is listening to this
		DoRefreshMsg,
		InstNameChangedMsg,

		///////////////////////////////////////////////////////////
		// Device Group View

		GetGroupsByIReqCmd,
		GetGroupsByIRespCmd,
		GetInstAttrReqCmd,
		GetInstAttrRespCmd,
		AddGroupReqCmd,
		AddGroupRespCmd,
		GetGroupAttrReqCmd,
		GetGroupAttrRespCmd,
		UpdateGroupReqCmd,
		UpdateGroupRespCmd,
		GroupNameChangedMsg,
		DeleteGroupReqCmd,
		DeleteGroupRespCmd,

		GetGroupConAndDevicesReqCmd,
		GetGroupConAndDevicesRespCmd,

		///////////////////////////////////////////////////////////
		// User groups

		GetInstitutions2ReqCmd,
		GetInstitutions2RespCmd,
		GetGroupsByI2ReqCmd,
		GetGroupsByI2RespCmd,

		///////////////////////////////////////////////////////////
		// Mercury

		ChangeMercuryFreqReqCmd,
		ChangeMercuryFreqRespCmd,

		///////////////////////////////////////////////////////////
		// VLM

		ForgotPasswordReqCmd,
		ForgotPasswordRespCmd,
		ChangePasswordReqCmd,
		ChangePasswordRespCmd,

		///////////////////////////////////////////////////////////
		// Decompressor

		IsDecompressorRunningReqCmd,
		IsDecompressorRunningRespCmd,
		DecompressorStateChangeReqCmd,		// not implemented
		DecompressorStateChangeRespCmd,
		HTMLVideoArgsMsgCmd,		// not implemented

		///////////////////////////////////////////////////////////
		// Stethoscope

		// module level
		SetApplicationEndpointeReqCmd,
		TerminateApplicationEndpointReqCmd,

		// phone call level
		IseNcounterConnectionOnCallReqCmd,
		IseNcounterConnectionOnCallRespCmd,

		// endpoint level
		eNCounterConnectionCallStatusNotifCmd,
		IsEndpointRunningReqCmd,
		IsEndpointRunningRespCmd,
		StartStopEndpointReqCmd,		// for stopping, endpoint wait for call to complete before stopping itself
		StartStopEndpointRespCmd,
		PingEndpointReqCmd,
		PingEndpointRespCmd,

		///////////////////////////////////////////////////////////
		// Mercury

		IsMercuryAudioReceiveReadyReqCmd,
		IsMercuryAudioReceiveReadyRespCmd,
		UpdateDeviceStatusNotifCmd,
		MercuryStateNotifCmd,

		///////////////////////////////////////////////////////////
		// WebService

		WebServiceLoginReqCmd,
		WebServiceLoginRespCmd,
		WebServiceLogoutReqCmd,
		WebServiceLogoutRespCmd,
		WebServiceVerifyReqCmd,
		WebServiceVerifyRespCmd,
		WebServiceErrorReportMsg,
		WebServiceConfigMsg,
		WebServiceIsLoggedInReqCmd,
		WebServiceIsLoggedInRespCmd,
		WebServiceSavePatientReqCmd,
		WebServiceSavePatientRespCmd,
		WebServiceListPhysiciansReqCmd,
		WebServiceListPhysiciansRespCmd,
		WebServiceEmergencyLoginReqCmd,
		WebServiceEmergencyLoginRespCmd,
		WebServiceIsActiveReqCmd,
		WebServiceIsActiveRespCmd,
		WebServiceAssignPhysicianReqCmd,
		WebServiceAssignPhysicianRespCmd,

		///////////////////////////////////////////////////////////
		// User

		ForceLogoffMsgCmd,

		///////////////////////////////////////////////////////////
		// Device

		GetAllDevicesReqCmd,
		GetAllDevicesRespCmd,
		UpdateDevicesReqCmd,
		UpdateDevicesRespCmd,

		///////////////////////////////////////////////////////////
		// Group (a set of user accounts)

		GetUsers2ReqCmd,				// uses GetGroupView2 request
		GetUsers2RespCmd,				// uses GetGroupView2 response
		GroupUpdateNotifCmd,
		UserUpdateNotifCmd,

		///////////////////////////////////////////////////////////
		// PAX

		GetPacsUserProfileReqCmd,
		GetPacsUserProfileRespCmd,
		MercuryStateChangeNotifCmd,

		///////////////////////////////////////////////////////////
		// Cloud System

		EnterpriseConnectionReqCmd,
		EnterpriseConnectionRespCmd,
		IsEncounterConnectCloudBasedReqCmd,
		IsEncounterConnectCloudBasedRespCmd,

		WebServiceListPatientsReqCmd,
		WebServiceListPatientsRespCmd,
		WebServicePatientPhysiciansReqCmd,
		WebServicePatientPhysiciansRespCmd,

		///////////////////////////////////////////////////////////
		// Admin

		CloseUserSessionReqCmd,
		CloseUserSessionRespCmd,
		DoesUserHaveOpenSessionReqCmd,
		DoesUserHaveOpenSessionRespCmd,
		MercuryDisconnectMsg,

		///////////////////////////////////////////////////////////
		// User Pick list

		GetUsersByRangeReqCmd,
		GetUsersByRangeRespCmd,
		UpdateUserGroupsReqCmd,
		UpdateUserGroupsRespCmd,
		GetGroupViewsByGReqCmd,
		GetGroupViewsByGRespCmd,
		UpdateGroupViewsReqCmd,
		UpdateGroupViewsRespCmd,

		CreatePatientReqCmd,
		CreatePatientRespCmd,

		ECGStatusReqCmd,
		ECGStatusRespCmd,
		ECGStatusNotifCmd,

		SendFileReqCmd,				// ecop to ee; ee just passes it to server. There is a universal response to SendFileReq.
		SendFileRespCmd,

		StartVideoReqCmd,
		VideoTerminatedNotifCmd,

		EncounterActionReqCmd,
		StopEncounterConnectReqCmd,
		AlterWindowReqCmd,

		EPShutdownReqCmd,			// includes reqId, shutdown process, request reboot redundant systems, workstationId, reason
		EPShutdownRespCmd,
		EPShutdownNotifCmd,

		GetVersionReqCmd,		// enterprise will return specific type of system
		GetVersionRespCmd,

		EnterpriseConnectReqCmd,
		EnterpriseConnectRespCmd,

		EnterpriseDisconnectReqCmd,
		EnterpriseDisconnectRespCmd,

		EnterpriseCallEndNotifCmd,	//return notification to sc subscrip

		EnterpriseEndCallReqCmd,
		EnterpriseOnCallNotifCmd,

		/// <summary>
		/// These hold values 177 and 178, as their names say. Deleting them would move
		/// TransferFileReqCmd off 179 and shift every later member down by two.
		/// </summary>
		Depricated177,
		Depricated178,

		TransferFileReqCmd,					// for ecop which communicates with ee via cmd level
		TransferFileRespCmd,	

		IsConnectedToeNcounterServerReqCmd,	// when received at server, server should respond with status
		IsConnectedToeNcounterServerRespCmd,

		/// <summary>
		/// It has no matching response member, so LeaveConfReqCmd follows it directly at 184.
		/// </summary>
		EnterpriseConnectToeNcounterServerReqCmd,	// for a call, server passes ip address and port number to far side ee;
													// used for request to stop stethoscope as well

		LeaveConfReqCmd,		// to allow multiple user join same conference while having one far side inside
		ConfStatusChangeNotifCmd,

		GetFarSideConfParticipantsReqCmd,
		GetFarSideConfParticipantsRespCmd,

		ClearStethConnectionMsgCmd,		// ee -> scag/scr for tcp socket and port# pair; send file information

		IsManagedByeNcounterReqCmd,
		IsManagedByeNcounterRespCmd,

		TerminateVideoSessionMsgCmd,	// for scr - teminate video session from enc. plus, sends video to diff. endpoint

		PdbStateNotifCmd,
		PdbDrawerLockStateChangeReqCmd,
		PdbShutdownReqCmd,

		CVLDataNotifCmd,					// server -> CC2, passes CVL data webservice retrievie from ec medical server
		CVLC2SessionCtrlReqCmd,				// C2 <-> CVLC2Normalizer; for control logic

		QueryClearStethRcvrReqCmd,
		QueryClearStethRcvrRespCmd,

		SetCameraControlModeReqCmd,			// scr -> CameraNormalizer, set control mode to c2 or Videofied
		GetCameraControlModeReqCmd,
		GetCameraControlModeRespCmd,

		CVLVitalsNotifCmd,					// server -> CC2, Filtered, Normalized and Standardized CVL Vitals and Alerts

		GetClearStethEqSettingsReqCmd,
		ClearStethEqSettingsNotifCmd,
		SetClearStethSettingsReqCmd,

		SetPrimaryCameraReqCmd,

		SetEncounterConnectServerConfigReqCmd,

		IsEndpointConnectedReqCmd,
		IsEndpointConnectedRespCmd,

		ClearStethConnectErrorNotifCmd,

		SetTurnConferenceIdReqCmd,
		TURNLinkReqCmd,
		TURNLinkRespCmd,

		SetApplicationVisibilityReqCmd,

		EDP_PDBDataReqCmd,
		EDP_PDBDataRespCmd,

		TransferFile2ReqCmd,
		TransferFile2RespCmd,

		EDP_SendDraneRenLogReqCmd,
		EDP_SendDraneRenLogRespCmd,

		GetTFStatusReqCmd,
		GetTFStatusRespCmd,

		EDPSendECLogReqCmd,
		EDPSendECLogRespCmd,

		/// <summary>
		/// Unused225 through Unused400 hold values 225 to 400, and each name matches its value. A
		/// new command should take over the first free slot by renaming it. Adding a line above
		/// this block would move every UnusedNNN name off its number.
		/// </summary>
		Unused225,
		Unused226,
		Unused227,
		Unused228,
		Unused229,

		Unused230,
		Unused231,
		Unused232,
		Unused233,
		Unused234,

		Unused235,
		Unused236,
		Unused237,
		Unused238,
		Unused239,

		Unused240,
		Unused241,
		Unused242,
		Unused243,
		Unused244,

		Unused245,
		Unused246,
		Unused247,
		Unused248,
		Unused249,

		Unused250,
		Unused251,
		Unused252,
		Unused253,
		Unused254,

		Unused255,
		Unused256,
		Unused257,
		Unused258,
		Unused259,

		Unused260,
		Unused261,
		Unused262,
		Unused263,
		Unused264,

		Unused265,
		Unused266,
		Unused267,
		Unused268,
		Unused269,

		Unused270,
		Unused271,
		Unused272,
		Unused273,
		Unused274,

		Unused275,
		Unused276,
		Unused277,
		Unused278,
		Unused279,

		Unused280,
		Unused281,
		Unused282,
		Unused283,
		Unused284,

		Unused285,
		Unused286,
		Unused287,
		Unused288,
		Unused289,

		Unused290,
		Unused291,
		Unused292,
		Unused293,
		Unused294,

		Unused295,
		Unused296,
		Unused297,
		Unused298,
		Unused299,

		Unused300,
		Unused301,
		Unused302,
		Unused303,
		Unused304,

		Unused305,
		Unused306,
		Unused307,
		Unused308,
		Unused309,
		
		Unused310,
		Unused311,
		Unused312,
		Unused313,
		Unused314,

		Unused315,
		Unused316,
		Unused317,
		Unused318,
		Unused319,

		Unused320,
		Unused321,
		Unused322,
		Unused323,
		Unused324,

		Unused325,
		Unused326,
		Unused327,
		Unused328,
		Unused329,

		Unused330,
		Unused331,
		Unused332,
		Unused333,
		Unused334,

		Unused335,
		Unused336,
		Unused337,
		Unused338,
		Unused339,

		Unused340,
		Unused341,
		Unused342,
		Unused343,
		Unused344,

		Unused345,
		Unused346,
		Unused347,
		Unused348,
		Unused349,

		Unused350,
		Unused351,
		Unused352,
		Unused353,
		Unused354,

		Unused355,
		Unused356,
		Unused357,
		Unused358,
		Unused359,

		Unused360,
		Unused361,
		Unused362,
		Unused363,
		Unused364,

		Unused365,
		Unused366,
		Unused367,
		Unused368,
		Unused369,
		
		Unused370,
		Unused371,
		Unused372,
		Unused373,
		Unused374,

		Unused375,
		Unused376,
		Unused377,
		Unused378,
		Unused379,
		
		Unused380,
		Unused381,
		Unused382,
		Unused383,
		Unused384,

		Unused385,
		Unused386,
		Unused387,
		Unused388,
		Unused389,
		
		Unused390,
		Unused391,
		Unused392,
		Unused393,
		Unused394,

		Unused395,
		Unused396,
		Unused397,
		Unused398,
		Unused399,

		Unused400,

		///////////////////////////////////////////////////////////
		// misc control messages

		MercuryAudioMsg = 4000,
		BitmapMsg,
		InitAudioFileReceiveCmd,
		ReceiveAudioFileDataMsg,
		EndAudioFileReceiveCmd,
		MercuryDisconnectCmd,

		///////////////////////////////////////////////////////////
		// management connection messages

		MgmtConnectRespCmd = 5000,
		MgmtDisconnectReqCmd,

    }; // end enum DraneRenRemoteCmd

}; // end namespace ZalsaNex
