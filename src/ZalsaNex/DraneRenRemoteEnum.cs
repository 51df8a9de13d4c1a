namespace ZalsaNex
{
	///////////////////////////////////////////////////////////
	// Login, user management...

	public enum DeviceStatusEnum
	{
		/// <summary>
		/// 0 is Disabled, so an unset status reads as disabled.
		/// </summary>
		Disabled = 0,
		Enabled
	};

#region Login / User Management

	/// <summary>
	/// Only the first member of each enum is pinned. The rest number upward from it, so inserting a
	/// member shifts every later value.
	/// </summary>
	public enum LoginFailureEnum
	{
		NoError = 0,
		UnknownError,
		InvalidAccount,
		UserAlreadyLoggedIn,
		NoAccessToDevice,
		AccountExpired
	};

	public enum DeleteUserFailureEnum
	{
		NoError = 0,
		UnknownError,
		UserDoesNotExist
	};

	public enum UpdateUserFailureEnum
	{
		NoError = 0,
		UnknownError,
		UserDoesNotExist
	};
#endregion

	///////////////////////////////////////////////////////////
	// VLM

#region User Picklist

	public enum UserGroup_Command
	{
		None = 0,							// no logging
		Add,								// when Save is clicked
		Remove								// for Remove or individual user removal
	};

	public enum GroupView_Command
	{
		None = 0,							// no logging
		Add,								// when Save is clicked
		Remove								// for Remove or individual user removal
	};

#endregion

	///////////////////////////////////////////////////////////
	// Others

	public enum OnlineStatus
	{
		Offline = 0,
		Online,
		OnCall
	};

	public enum PelcoCommandEnm
	{
		Unknown = 0,
		MoveUp,
		MoveDown,
		MoveRight,
		MoveLeft,
		Stop,
		ZoomIn,
		ZoomOut,		// ZoomOut uses FAR end -Focus far
		Disconnect,
		Connect,
		ToggleScreenShare
	};

    public enum PelcoSpeedEnm
    {
        Unknown = 0,
        Slow,
        Medium,
        Fast
    };

	/// <summary>
	/// The placeholders hold the values 2 through 5.
	/// </summary>
	public enum UdpConnectionType
	{
		P2P = 0,
		Turn,
		Unused2,
		Unused3,
		Unused4,
		Unused5
	};

	public static class UdpChannelType
	{
		public const int GMChatUdp = 1;
	}

	public enum UpdateType
	{
		None = 0,
		Add,
		Update,
		Delete
	};

    #region Decompressor

    public enum VersionEnum
    {
        Unknown = 0, // unknown, default/placeholder
        Cloud, // cloud-based
        EnterpriseEmail, // enterprise email/password
        EnterpriseIp, // enterprise IP only
    };
    #endregion

	public enum ErrorReportEnum
	{
		None = 0,
		RequestFailedToSend,
		ResponseFailedToReceive,
		NoUrlSet,
		NotLoggedIn,			// needed to add due to not able to change target url if not logged in
		Unkown
	};

	public enum EnterpriseConnectionResultEnum
	{
		/// <summary>
		/// Success is 0, so an unset value of this type reads as Successful.
		/// </summary>
		Successful = 0,			// success
		ConnectionRejected,		// means one side sent cancel ee connect request
		Unknown
	};

	public enum UpdateNotifType
	{
		None = 0,
		Update,
		Remove,
		Add
	};

	public enum EndpointStartStopAction
	{
		Unknown = 0,
		Start,
		Stop,
	};

	public enum EndpointStartStopStatus
	{
		Unknown = 0,
		Error,
		AlreadyRunning,
		NotRunning,
		Started,
		Stopped
	};

	public enum DeviceIcon_Type
	{
		Normal = 0,
		Gray
	};

	public enum DeviceIcon_Com
	{
		/// <summary>
		/// Add is 0 here, so a default value of this type means Add, not a no-op.
		/// </summary>
		Add = 0,
		Get,
		Update,
		Delete
	};
}; // end namespace ZalsaNex
