namespace Briberio.Clients.Gateway.SDK.Core
{
    /// <summary>
    /// Represents state for client status in Gateway.
    /// </summary>
	public enum AuthenticationStatus
	{        
        /// <summary>
        /// Unknown status.
        /// </summary>
        Unknown,
        /// <summary>
        /// User with the profile is already logged in.
        /// </summary>
        AlreadyLoggedIn,
        /// <summary>
        /// The provided password was invalid.
        /// </summary>
        InvalidPassword,
        /// <summary>
        /// The profile is invalid.
        /// </summary>
        InvalidProfile,
        /// <summary>
        /// Successfully logged in.
        /// </summary>
        LoggedIn,
        /// <summary>
        /// Successfully logged out.
        /// </summary>
        LoggedOut,
        /// <summary>
        /// Log on timed out.
        /// </summary>
        LogOnTimedOut,
        /// <summary>
        /// Security manager is disabled.
        /// </summary>
        SMServerDisabled,
        /// <summary>
        /// Secutiry manager is unreachable.
        /// </summary>
        SMServerUnreachable,
        /// <summary>
        /// Wrong version of security manager.
        /// </summary>
        SMServerVersionError,
        /// <summary>
        /// Too many user logged in using same profile;
        /// </summary>
        TooManyUsers,
        /// <summary>
        /// Client was denied because of terminal service (RDP).
        /// </summary>
        UnsupportedUserAgent,
        /// <summary>
        /// User has been disabled by the security manager.
        /// </summary>
        UserDisabled,
        /// <summary>
        /// User was unauthorized.
        /// </summary>
        UserUnauthorized,
        /// <summary>
        /// These three are what UserEventAction passes to ForceLogOff for the matching profile
        /// events.
        /// </summary>
        ConnectionError,
        ForceClose,
        ForceLogOff,
        /// <summary>
        /// Session error.
        /// </summary>
        SessionError,
        /// <summary>
        /// Users password has changed.
        /// </summary>
        PasswordHasChanged
	}
}
