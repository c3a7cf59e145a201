namespace Briberio.Clients.Gateway.SDK.Core
{
	/// <summary>
	/// Event specification.
	/// </summary>
	public enum ProfileEventType
	{
        /// <summary>
        /// The current event specification is unknown.
        /// </summary>
        Unknown                 = 0,
        /// <summary>
        /// Client has been forced to close by the administrator.
        /// </summary>
        ForceClose              = 1,
        /// <summary>
        /// The user has bee forced to log off by the administrator.
        /// </summary>
        ForceLogOff             = 2,
        /// <summary>
        /// The users password has changed.
        /// </summary>
        PasswordHasChanged      = 3,
        /// <summary>
        /// The users profile has changed.
        /// </summary>
        ProfileHasChanged       = 4,
        /// <summary>
        /// Profile names received.
        /// </summary>
        ProfileNamesReceived    = 5,
        /// <summary>
        /// Profile and device tree structure received.
        /// </summary>
        ProfileReceived         = 6,
        /// <summary>
        /// Language settings has been changed for the current profile.
        /// </summary>
        LanguageHasChanged      = 7
	}
}
