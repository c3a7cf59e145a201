namespace Briberio.Clients.Gateway.SDK.Core
{
    /// <summary>
    /// Represents the result of update user settings to gateway.
    /// </summary>
    public enum UserSettingsStatus
    {
        /// <summary>
        /// Unknown status.
        /// </summary>
        Unknown,
        /// <summary>
        /// OK
        /// </summary>
        UserSettingsUpdateOk,
        /// <summary>
        /// Error.
        /// </summary>
        UserSettingsUpdateError,
        /// <summary>
        /// Invalid characters in new password.
        /// </summary>
        PasswordInvalidCharacters,
        /// <summary>
        /// Decrypting of the new password failed..
        /// </summary>
        PasswordDecryptionFailed,
        /// <summary>
        /// Too long password.
        /// </summary>
        PasswordTooLong
    }
}
