/*
 * Wraps an IVS error number together with its ErrorCode enum value and turns it into localized
 * text. The int constructor keeps the raw number and falls back to ErrorCode.Unknown when the enum
 * has no such member, and KnownError later detects that mismatch. No member shown changes either
 * value after construction. All text output passes through the private static ToDescription, which
 * maps a number to a resource key (first by exact enum value, then by numeric range) and reads it
 * through Constants.GetString; the formatting methods wrap that text with labels and the number.
 * Equality, hashing and the == operator depend only on Number, and the shared OK and Unknown
 * instances and a few resource strings are created lazily on first read and kept in static fields.
 */
using System;
using System.Text;
using System.Resources;
using System.Globalization;

namespace SolneDor.IVS
{
    /// <summary>
    /// The class Error represents each error that can occur in the IVS-System.
    /// It is possible to display a error descriptive by using the ToString() method and calling the ToString-method
    /// with a certain culture as an argument.
    /// <example>
    /// To display a modal dialog "Access denied!" if the last error from the IVS-System
    /// equals the error AccessDenied when the system language is GermanGermany you can use:
    /// <code>
    /// if (ivs.LastError == Error.AccessDenied)
    ///    MessageBox.Show(ivs.LastError.ToString(new CultureInfo("de-DE")));
    /// </code>
    /// <para>
    /// CultureInfo ci = CultureInfo.CreateSpecificCulture("de-DE");
    /// </para>
    /// <para>
    /// Actually supported languages are:
    /// <c>de-DE</c> (Germany), <c>en-US</c> (United States), <c>ru-RU</c> (Russia), <c>zh-CN</c> (China) and <c>fr-FR</c> (France).
    /// </para>
    /// </example>
    /// <para>
    /// With the help of the .NET-Framework it is possible to create a trace file. Just put in the App.config file:
    /// <code>
    /// <system.diagnostics>
    ///    <trace autoflush="true">
    ///           <listeners>
    ///                   <add name="TextWriterTraceListener"
    ///                   type="System.Diagnostics.TextWriterTraceListener"
    ///                   initializeData="mytracefile.txt" />
    ///            </listeners>
    ///     </trace>
    /// </system.diagnostics>
    /// </code>
    /// </para>
    /// </summary>
    public class Error
    {
        /// <summary>
        /// Lazily filled caches for resource strings; each stays null until its property is first
        /// read, then holds the text returned by that first Constants.GetString call, and nothing
        /// shown resets it.
        /// </summary>
        private static string _strMsg = null;
        private static string _strOK = null;
        private static string _strUnknown = null;
        /// <summary>
        /// _strDefault also drives logic: ToDescription starts from it and ToDescriptionString
        /// compares against it to tell the no-specific-text case apart.
        /// </summary>
        private static string _strDefault = null;

        /// <summary>
        /// With the following message you can change the messages that are send from Error.cs.
        /// </summary>
        public static string Message
        {
            get
            {
                // Null is the not-yet-loaded marker, so if GetString itself returned null the
                // lookup would simply be repeated on the next read.
                if (_strMsg == null)
                {
                    // Uses the one-argument GetString; every later read returns this first result
                    // unchanged, whatever culture is current then.
                    _strMsg = Constants.GetString("ErrorMsg");
                }
                return _strMsg; 
            }
        }

        /// <summary>
        /// Same lazy pattern as Message; ToDescription returns this text for ErrorCode.OK no matter
        /// which culture it was given.
        /// </summary>
        private static string strOK
        {
            get
            {
                if (_strOK == null)
                    _strOK = Constants.GetString("Error.OK");
                return _strOK;
            }
        }
        /// <summary>
        /// Same lazy pattern; ToDescription returns this text for the exact ErrorCode.Unknown
        /// number, also without regard to its culture argument.
        /// </summary>
        private static string strUnknown
        {
            get
            {
                if (_strUnknown == null)
                    _strUnknown = Constants.GetString("Error.Unknown");
                return _strUnknown;
            }
        }
        /// <summary>
        /// Fallback text for numbers that match no branch in ToDescription. ToDescriptionString
        /// compares against it by value, so a specific message worded exactly like this one would
        /// be treated as missing.
        /// </summary>
        private static string strDefault
        {
            get
            {
                if (_strDefault == null)
                    _strDefault = Constants.GetString("Error.Default");
                return _strDefault;
            }
        } 


        /// <summary>
        /// Raw number as passed in; unlike _code it is kept even when the enum has no matching
        /// member. Both constructors overwrite both fields, so these initializers never survive
        /// construction.
        /// </summary>
        private int _no = -1;
        /// <summary>
        /// Enum view of the number; when built from an int, ErrorCode.Unknown here also stands for
        /// a number with no enum member.
        /// </summary>
        private ErrorCode _code = ErrorCode.Unknown;

        /// <summary>
        /// Constructor with Number to create the Error
        /// </summary>
        /// <param name="number">number to create a SolneDor.IVS.Error</param>
        public Error(int number)
        {
            // The raw number is stored first, so Number, Equals and GetHashCode still reflect it
            // when the enum test below fails.
            _no = number;
            // IsDefined checks for a named member; a plain cast would accept any int. Example: a
            // number with no member leaves _code as Unknown, and KnownError then compares
            // (int)Unknown with that number and returns false.
            if (Enum.IsDefined(typeof(ErrorCode), number))
            {
                // Only reached for named members, so Code and Number agree and KnownError is true.
                _code = (ErrorCode)number;
            }
            else
            {
                // This mismatch between _code and _no is exactly what KnownError relies on.
                _code = ErrorCode.Unknown;
            }
        }

        /// <summary>
        /// Constructor with ErrorCode to create the Error
        /// </summary>
        /// <param name="code">code to create a SolneDor.IVS.Error</param>
        public Error(ErrorCode code)
        {
            // There is no IsDefined check here: a value cast to ErrorCode outside its named
            // members is stored as is, and because _no and _code then agree, KnownError reports
            // true for it.
            _no = (int) code;
            _code = code;
        }

        /// <summary>
        /// Returns the error number of an error.
        /// </summary>
        public int Number
        {
            get { return _no; }
        }

        /// <summary>
        /// Returns the error code of an error.
        /// </summary>
        public ErrorCode Code
        {
            get { return _code; }
        }

        /// <summary>
        /// Returns true if the error is known by the IVS-API (see <see cref="SolneDor.IVS.ErrorCode"/>). 
        /// </summary>
        public bool KnownError
        {
            // True when the enum value and the raw number agree. From the int constructor it is
            // false only for numbers with no ErrorCode member; a number equal to
            // ErrorCode.Unknown's own value still counts as known, because that member is defined
            // and the cast matches.
            get { return ((int)Code) == Number; }
        }

        /// <summary>
        /// Splits known codes into real errors and informational states: the two listed codes get
        /// the State label instead of the Error label in ToStringWithoutCode and ToStringWithCode.
        /// The default case makes every other code, Unknown included, an error.
        /// </summary>
        private bool IsError
        {
            get
            {
                // Switches on Code only; for an undefined number Code is Unknown and the result is
                // true, but the formatting methods do not consult IsError in that case.
                switch (Code)
                {
                    // Both codes remain KnownError and keep their own descriptions in
                    // ToDescription; only the label chosen by the formatting methods changes.
                    case ErrorCode.EntPQueueOverflow:
                        return false;
                    case ErrorCode.ClientArchiveNoImage:
                        return false;
                    default:
                        return true;
                }
            }
        }

        /// <summary>
        /// returns a one-line description of the error code.
        /// For example: <i>Error 21312: definition of bit er (391) in zone # must not be
        /// empty</i>
        /// </summary>
        public string ToDescriptionString()
        {
            // Starts empty and stays empty for undefined numbers and for numbers whose description
            // is only the default text, so callers get "" rather than a generic message.
            String strResult = "";
            if (KnownError)
            {
                // Passes null for the culture, as ToString does; only ToStringWithCulture supplies
                // one.
                String strDesc = ToDescription(_no, null);
                // C# string != compares by value. Example: a known number with no exact branch and
                // no matching range yields strDefault, this test fails, and the method returns "".
                if (strDesc != strDefault)
                {
                    strResult += strDesc;
                }
            }
            return strResult;
        }

        /// <summary>
        /// Returns a String without the error code.
        /// </summary>
        /// <returns>String without the error code.</returns>
        /// <example>
        ///  Error ErrExample = ivs.Client.TestError();
        ///  ErrExample.ToStringWithoutCode();
        /// </example>
        public string ToStringWithoutCode()
        {
            // For known numbers only a label and the number are returned; the description is
            // appended only when the number is not an ErrorCode member.
            String strResult;
            if (KnownError)
            {
                if (IsError)
                {
                    // Example: a known error number n yields "[ <Error text>: n ] " with a
                    // trailing space, the label coming from the Error resource.
                    strResult = "[ " + Constants.GetString("Error") + ": " + Number + " ] ";
                }
                else
                {
                    // Codes that IsError marks as states get the State label and no trailing
                    // space.
                    strResult = "[ " + Constants.GetString("State") + ": " + Number + " ]";
                }
            }
            else
            {
                // For undefined numbers a colon and ToDescription's text follow, usually the group
                // text of the numeric range the number falls into, or the default text.
                strResult = "[ " + Constants.GetString("Error") + ": " + Number + " ] : ";
                strResult += ToDescription(_no, null);
            }
            return strResult;
        }

        /// <summary>
        /// Returns a string with description value and code value.
        /// The result is depended on the local language of the current thread
        /// or is English if the message could not be found. 
        /// </summary>
        public string ToStringWithCode()
        {
            // Same structure as ToStringWithoutCode; only the known-error branch differs, by
            // adding the enum name.
            String strResult;
            if (KnownError)
            {
                if (IsError)
                {
                    // Concatenating Code calls the enum's ToString, which gives the member name,
                    // so the output reads like "[ <Error text>: n / MemberName ]".
                    strResult = "[ " + Constants.GetString("Error") + ": " + Number + " / " + Code + " ]";
                }
                else
                {
                    // States show only the number, as in ToStringWithoutCode.
                    strResult = "[ " + Constants.GetString("State") + ": " + Number + " ]";
                }
            }
            else
            {
                // Code is not printed for undefined numbers; the text from ToDescription follows
                // the colon instead.
                strResult = "[ " + Constants.GetString("Error") + ": " + Number + " ] : ";
                strResult += ToDescription(_no, null);
            }
            return strResult;
        }

        /// <summary>
        /// Returns a string with description value depended on the country roduct id which is set per default. This
        /// function works in the same way like ToString(culture).
        /// </summary>
        /// <returns>the error description</returns>
        /// <example>
        /// Dim azErrorDescription As String = ErrExample.ToString();
        /// </example>
        public override string ToString()
        {
            // Format is "description (number)" with the raw _no, so undefined numbers still show
            // their own value. Example: a number that matches no branch gives the default text
            // followed by its number in parentheses.
            return string.Format("{0} ({1})",ToDescription(_no,null),_no);
        }

        /// <summary>
        /// Returns a string with the description value depended on country product id <see cref="SolneDor.IVS.IVS.GetDefaultCountryProductID()"/>.
        /// </summary>
        /// <param name="culture">the preset country product id overwritten by the new one defined in <see cref="CultureInfo"/></param>
        /// <returns>the error description</returns>
        /// <example>
        /// <code>Dim azErrorDescription As String = ErrExample.ToString(textCulture);</code>
        /// </example>
        public string ToStringWithCulture(System.Globalization.CultureInfo culture)
        {
            // Differs from ToString only in forwarding the caller's culture to the resource
            // lookups; the cached OK, Unknown and default texts ignore it.
            return string.Format("{0} ({1})", ToDescription(_no, culture), _no);
        }

        /// <summary>
        /// Maps a number to text with one if/else chain in two stages: exact comparisons against
        /// ErrorCode values, then numeric ranges that give a group-level text. The first matching
        /// branch wins, so order is part of the behavior: an exact code is described specifically
        /// even if it lies inside a range below, and each narrower range must stay above the wider
        /// range that contains it.
        /// </summary>
        private static string ToDescription(int errorNumber, CultureInfo culture)
        {
            // Default start value; it survives only when no branch matches, and
            // ToDescriptionString detects that case by comparing with strDefault.
            String description = strDefault;
            
            // OK and Unknown are served from the static caches, which were loaded without a
            // culture, so the culture argument has no effect on them.
            if (errorNumber == (int)ErrorCode.OK)
            {
                description = strOK;
            }
            else if (errorNumber == (int)ErrorCode.Unknown)
            {
                description = strUnknown;
            }            
            else if (errorNumber == (int)ErrorCode.AutUserDeactivated)
            {
                // From here each branch casts an enum member to int and compares it with the raw
                // number, so undefined numbers pass through to the range tests below; each branch
                // hands the culture on to Constants.GetString.
                description =  Constants.GetString("Error.AutUserDeactivated", culture);
            }
            else if (errorNumber == (int)ErrorCode.AutUserNameExisting)
            {
                description =  Constants.GetString("Error.AutUserNameExisting", culture);
            }
            else if (errorNumber == (int)ErrorCode.AutUserUnknown)
            {
                description =Constants.GetString("Error.AutUserUnknown", culture);
            }
            else if (errorNumber == (int)ErrorCode.AutWrongPassword)
            {
                description =Constants.GetString("Error.AutWrongPassword", culture);
            }
            else if (errorNumber == (int)ErrorCode.ClientCanceled)
            {
                // This code, the next two and ClientExportCancelled below all use the
                // Error.ClientCanceled key, so they show the same text and differ only by number.
                description = Constants.GetString("Error.ClientCanceled", culture);
            }
            else if (errorNumber == (int)ErrorCode.ClientCanceledByCmShutdown)
            {
                description = Constants.GetString("Error.ClientCanceled", culture);
            }
            else if (errorNumber == (int)ErrorCode.ClientCanceledNoDiskSpace)
            {
                description =Constants.GetString("Error.ClientCanceled", culture);
            }
            else if (errorNumber == (int)ErrorCode.ClientAviExportAddFrameError)
            {
                description =Constants.GetString("Error.ClientAviExportAddFrameError", culture);
            }
            else if (errorNumber == (int)ErrorCode.ClientAviExportCloseError)
            {
                description =Constants.GetString("Error.ClientAviExportCloseError", culture);
            }
            else if (errorNumber == (int)ErrorCode.ClientAviExportDirectoryDoesNotExist)
            {
                description =Constants.GetString("Error.ClientAviExportDirectoryDoesNotExist", culture);
            }
            else if (errorNumber == (int)ErrorCode.ClientAviExportOpenError)
            {
                description =Constants.GetString("Error.ClientAviExportOpenError", culture);
            }
            else if (errorNumber == (int)ErrorCode.ClientArchiveNoContent)
            {
                description =Constants.GetString("Error.ClientArchiveNoContent", culture);
            }
            else if (errorNumber == (int)ErrorCode.ClientArchiveNoImage)
            {
                description = Constants.GetString("Error.ClientArchiveNoImage", culture);
            }            
            else if (errorNumber == (int)ErrorCode.ClientConnectionRefused)
            {
                description =Constants.GetString("Error.ClientConnectionRefused", culture);
            }
            else if (errorNumber == (int)ErrorCode.ClientCreateSRPC)
            {
                description =Constants.GetString("Error.ClientCreateSRPC", culture);
            }
            else if (errorNumber == (int)ErrorCode.ClientExportCancelled)
            {
                description = Constants.GetString("Error.ClientCanceled", culture);
            }
            else if (errorNumber == (int)ErrorCode.ClientDisconnected)
            {
                description =Constants.GetString("Error.ClientDisconnected", culture);
            }
            else if (errorNumber == (int)ErrorCode.ClientAuthMgrNotRegistered)
            {
                description =Constants.GetString("Error.ClientAuthMgrNotRegistered", culture);
            }
            else if (errorNumber == (int)ErrorCode.ClientNoProfileFound)
            {
                description =Constants.GetString("Error.ClientNoProfileFound", culture);
            }
            else if (errorNumber == (int)ErrorCode.ClientVersionConflict)
            {
                description =Constants.GetString("Error.ClientVersionConflict", culture);
            }
            else if (errorNumber == (int)ErrorCode.ClientMPEG4ExportNotSupported)
            {
                description =Constants.GetString("Error.ClientMPEG4ExportNotSupported", culture);
            }
            else if (errorNumber == (int)ErrorCode.EmpCannotGetLicense)
            {
                description =Constants.GetString("Error.EmpCannotGetLicense", culture);
            }
            else if (errorNumber == (int)ErrorCode.ClientDisconnected)
            {
                description =Constants.GetString("Error.ClientDisconnected", culture);
            }
            else if (errorNumber == (int)ErrorCode.ClientMultiInstallationLoginNotLicensed)
            {
              // Keys in this chain mix the "Error." and "Error_" prefixes; a new branch must use
              // the key exactly as it exists in the resources, not one derived from the enum name.
              description = Constants.GetString("Error_ClientMultiInstallationLoginNotLicensed", culture);
            }
            else if (errorNumber == -33018)
            {
                description =Constants.GetString("Error.LicenseTooMuchClients", culture);
            }
            else if (errorNumber == (int)ErrorCode.ClientUDPPortError)
            {
                description =Constants.GetString("Error.ClientUDPPortError", culture);
            }
            else if (errorNumber == (int)ErrorCode.ClientZiplib)
            {
                description =Constants.GetString("Error.ClientZiplib", culture);
            }
            else if (errorNumber == (int)ErrorCode.AutPActiveDirectory)
            {
                description =Constants.GetString("Error.AutPActiveDirectory", culture);
            }
            else if (errorNumber == (int)ErrorCode.AutPADUnavailable)
            {
                description =Constants.GetString("Error.AutPADUnavailable", culture);
            }
            else if (errorNumber == (int)ErrorCode.AutPADNoEntry)
            {
                description =Constants.GetString("Error.AutPADNoEntry", culture);
            }
            else if (errorNumber == (int)ErrorCode.AutPADManyEntries)
            {
                description =Constants.GetString("Error.AutPADManyEntries", culture);
            }
            else if (errorNumber == (int)ErrorCode.AutPADNoGroups)
            {
                description =Constants.GetString("Error.AutPADNoGroups", culture);
            }
            else if (errorNumber == (int)ErrorCode.AutPADNoLocalGroups)
            {
                description =Constants.GetString("Error.AutPADNoLocalGroups", culture);
            }
            else if (errorNumber == (int)ErrorCode.MDSWriteProtectionTooMuchProtected)
            {
                description =Constants.GetString("Error_MDSWriteProtectionTooMuchProtected", culture);
            }
            else if (errorNumber == (int)ErrorCode.MDSWriteProtectionNoData)
            {
                description =Constants.GetString("Error_MDSWriteProtectionNoData", culture);
            }
            else if (errorNumber == (int)ErrorCode.MDSExportDirDoesNotExist)
            {
                description =Constants.GetString("Error.MDSExportDirDoesNotExist", culture);
            }
            else if (errorNumber == (int)ErrorCode.MDSExportMissingDefaultPassword)
            {
                description =Constants.GetString("Error.MDSExportMissingDefaultPassword", culture);
            }
            else if (errorNumber == (int)ErrorCode.CmAnswerInvalid)
            {
                description =Constants.GetString("Error.CmAnswerInvalid", culture);
            }
            else if (errorNumber == (int)ErrorCode.CmInvalidEntityType)
            {
                description =Constants.GetString("Error.CmInvalidEntityType", culture);
            }
            else if (errorNumber == (int)ErrorCode.CmNotRunning)
            {
                description =Constants.GetString("Error.CmNotRunning", culture);
            }
            else if (errorNumber == (int)ErrorCode.CmParameterInvalid)
            {
                description =Constants.GetString("Error.CmParameterInvalid", culture);
            }
            else if (errorNumber == (int)ErrorCode.CmQueueOverflow)
            {
                description =Constants.GetString("Error.CmQueueOverflow", culture);
            }
            else if (errorNumber == (int)ErrorCode.CmTimeout)
            {
                description =Constants.GetString("Error.CmTimeout", culture);
            }
            else if (errorNumber == (int)ErrorCode.CmInvalidPresetPosition)
            {
                description =Constants.GetString("Error.CmInvalidPresetPosition", culture);
            }
            else if (errorNumber == (int)ErrorCode.CmInvalidPresetName)
            {
                description =Constants.GetString("Error.CmInvalidPresetName", culture);
            }
            else if (errorNumber == (int)ErrorCode.CMTcpNotReachable)
            {
                description =Constants.GetString("Error.CMTcpNotReachable", culture);
            }
            else if (errorNumber == (int)ErrorCode.CMHttpNotAuthorized)
            {
                description =Constants.GetString("Error.CMHttpNotAuthorized", culture);
            }
            else if (errorNumber == (int)ErrorCode.CMTimeNotSynchronizedWithCamera)
            {
                description = Constants.GetString("Error_CMTimeNotSynchronizedWithCamera", culture);
            }
            else if (errorNumber == (int)ErrorCode.CMNotSupported)
            {
                description =Constants.GetString("Error.CMHttpNotAuthorized", culture);
            }
            else if (errorNumber == (int)ErrorCode.CMInsufficientFirmwareVersion)
            {
                description =Constants.GetString("Error.CMInsufficientFirmwareVersion", culture);
            }
            else if (errorNumber == (int)ErrorCode.CoreStartupNotFinished)
            {
                description =Constants.GetString("Error.CoreStartupNotFinished", culture);
            }
            else if (errorNumber == (int)ErrorCode.CoreFunctionUnsupported)
            {
                description =Constants.GetString("Error.CoreFunctionUnsupported", culture);
            }
            else if (errorNumber == (int)ErrorCode.EntAlreadyConfiguring)
            {
                description =Constants.GetString("Error.EntAlreadyConfiguring", culture);
            }
            else if (errorNumber == (int)ErrorCode.EntBackupDirInvalid)
            {
                description =Constants.GetString("Error.EntBackupDirInvalid", culture);
            }
            else if (errorNumber == (int)ErrorCode.EntBackupCreating)
            {
                description =Constants.GetString("Error.EntBackupCreating", culture);
            }
            else if (errorNumber == (int)ErrorCode.EntIDNotRegistered)
            {
                description =Constants.GetString("Error.EntIDNotRegistered", culture);
            }
            else if (errorNumber == (int)ErrorCode.EntNoSuitableAndRunningREFound)
            {
                description =Constants.GetString("Error.EntNoSuitableAndRunningREFound", culture);
            }
            else if (errorNumber == (int)ErrorCode.EntPQueueOverflow)
            {
                // Although IsError treats this code as a state, it still gets its own description
                // here.
                description =Constants.GetString("Error.EntPQueueOverflow", culture);
            }
            else if (errorNumber == (int)ErrorCode.LicenseFileInvalid)
            {
                description =Constants.GetString("Error.LicenseFileInvalid", culture);
            }
            else if (errorNumber == (int)ErrorCode.LicenseInvalid)
            {
                description =Constants.GetString("Error.LicenseInvalid", culture);
            }
            else if (errorNumber == (int)ErrorCode.LicenseIPDoesNotMatch)
            {
                description =Constants.GetString("Error.LicenseIPDoesNotMatch", culture);
            }
            else if (errorNumber == (int)ErrorCode.LicenseWrongVersion)
            {
                description =Constants.GetString("Error.LicenseWrongVersion", culture);
            }
            else if (errorNumber == (int)ErrorCode.LicenseNotValidFor51)
            {
                description =Constants.GetString("Error.LicenseNotValidFor51", culture);
            }
            else if (errorNumber == (int)ErrorCode.LicenseNotValidFor52)
            {
                description =Constants.GetString("Error.LicenseNotValidFor52", culture);
            }
            else if (errorNumber == (int)ErrorCode.LicenseNotValidForThisVersion)
            {
                description =Constants.GetString("Error.LicenseNotValidForThisVersion", culture);
            }
            else if (errorNumber == (int)ErrorCode.LicenseTooMuchIOs)
            {
                description =Constants.GetString("Error.LicenseTooMuchIOs", culture);
            }
            else if (errorNumber == (int)ErrorCode.LicenseTooMuchVOIPs)
            {
                description =Constants.GetString("Error.LicenseTooMuchVOIPs", culture);
            }
            else if (errorNumber == (int)ErrorCode.LicenseTooMuchRemoteConnections)
            {
                description =Constants.GetString("Error.LicenseTooMuchRemoteConnections", culture);
            }
            else if (errorNumber == (int)ErrorCode.LicenseTooMuchClients)
            {
                description =Constants.GetString("Error.LicenseTooMuchClients", culture);
            }
            else if (errorNumber == (int)ErrorCode.LicenseTooManyAnywhereConnections)
            {
                description =Constants.GetString("Error.LicenseTooManyAnywhereConnections", culture);
            }
            else if (errorNumber == (int)ErrorCode.LicenseTooMuchCameras)
            {
                description =Constants.GetString("Error.LicenseTooMuchCameras", culture);
            }
            else if (errorNumber == (int)ErrorCode.LicenseTooManyMultisreamingCameras)
            {
                description =Constants.GetString("Error.LicenseTooManyMultisreamingCameras", culture);
            }
            else if (errorNumber == (int)ErrorCode.LicenseTooManyCountingMachines)
            {
                // Key names do not always follow the enum member name (TooMany in the enum,
                // TooMuch in this key and the next few), so renaming either side needs checking
                // against the other.
                description =Constants.GetString("Error.LicenseTooMuchCountingMachines", culture);
            }
            else if (errorNumber == (int)ErrorCode.LicenseTooManyPointOfSales)
            {
                description =Constants.GetString("Error.LicenseTooMuchPointOfSales", culture);
            }
            else if (errorNumber == (int)ErrorCode.LicenseTooManyAutomaticTellingMachines)
            {
                description =Constants.GetString("Error.LicenseTooMuchATMs", culture);
            }
            else if (errorNumber == (int)ErrorCode.LicenseTooManyLPRLanes)
            {
                description =Constants.GetString("Error.LicenseTooMuchLPRLanes", culture);
            }
            else if (errorNumber == (int)ErrorCode.LicenseTooManyMotionScramblings)
            {
                description =Constants.GetString("Error.LicenseTooMuchMotionScamblings", culture);
            }
            else if (errorNumber == (int)ErrorCode.LicenseTooManySAEnterprise)
            {
                description =Constants.GetString("Error.LicenseTooManySAEnterprise", culture);
            }
            else if (errorNumber == (int)ErrorCode.LicenseTooManySAPremium)
            {
                description =Constants.GetString("Error.LicenseTooManySAPremium", culture);
            }
            else if (errorNumber == (int)ErrorCode.LicenseTooManySABasic)
            {
                description =Constants.GetString("Error.LicenseTooManySABasic", culture);
            }
            else if (errorNumber == (int)ErrorCode.LicenseNoRemoteAccess)
            {
                description =Constants.GetString("Error.LicenseNoRemoteAccess", culture);
            }
            else if (errorNumber == (int)ErrorCode.LicenseExpired)
            {
                description =Constants.GetString("Error.LicenseExpired", culture);
            }
            else if (errorNumber == (int)ErrorCode.SRPCConnectionClosed)
            {
                description =Constants.GetString("Error.SRPCConnectionClosed", culture);
            }
            else if (errorNumber == (int)ErrorCode.SRPCNoConnectionInfo)
            {
                description =Constants.GetString("Error.SRPCNoConnectionInfo", culture);
            }
            else if (errorNumber == (int)ErrorCode.DSAddingGenericSourceFilterError)
            {
                description =Constants.GetString("Error.DSAddingGenericSourceFilterError", culture);
            }
            else if (errorNumber == (int)ErrorCode.DSAddingMPEG4DecoderError)
            {
                description =Constants.GetString("Error.DSAddingMPEG4DecoderError", culture);
            }
            else if (errorNumber == (int)ErrorCode.DSRenderVideoError)
            {
                description =Constants.GetString("Error.DSRenderVideoError", culture);
            }
            else if (errorNumber == (int)ErrorCode.DSUnknownError)
            {
                description =Constants.GetString("Error.DSUnknownError", culture);
            }
            else if (errorNumber == (int)ErrorCode.ClientLowSystemResources)
            {
                description =Constants.GetString("Error.ClientLowSystemResources", culture);
            }
            else if (errorNumber == (int)ErrorCode.DSPrivacyMaskNotAvailable)
            {
                description =Constants.GetString("Error.DSPrivacyMaskNotAvailable", culture);
            }
            else if (errorNumber == (int)ErrorCode.DSAudioCodecNotSupported)
            {
                description =Constants.GetString("Error.DSAudioCodecNotSupported", culture);
            }
            else if (errorNumber == (int)ErrorCode.DSUnknownAudioError)
            {
                description =Constants.GetString("Error.DSUnknownAudioError", culture);
            }
            else if (errorNumber == (int)ErrorCode.DSUnknownVideoError)
            {
                description =Constants.GetString("Error.DSUnknownVideoError", culture);
            }
            else if (errorNumber == (int)ErrorCode.DSImmervisionInitError)
            {
                description =Constants.GetString("Error.DSImmervisionInitError", culture);
            }
            else if (errorNumber == (int)ErrorCode.DSAddingFilterError)
            {
                description =Constants.GetString("Error.DSAddingFilterError", culture);
            }
            else if (errorNumber == (int)ErrorCode.DSFileNotWritable)
            {
                description =Constants.GetString("Error.DSUnknownAudioError", culture);
            }
            else if (errorNumber == (int)ErrorCode.NoFreeTranscodingChannel)
            {
                description = Constants.GetString("Error.NoFreeTranscodingChannel", culture);
            }
            else if (errorNumber == (int)ErrorCode.ClientImageFormatNotSupported64)
            {
                // These enum members end in 64 while their keys start with "Error.64"; again the
                // key must be taken as written.
                description =Constants.GetString("Error.64ImageFormatNotSupported", culture);
            }
            else if (errorNumber == (int)ErrorCode.ClientAudioFormatNotSupported64)
            {
                description =Constants.GetString("Error.64AudioFormatNotSupported", culture);
            }
            else if (errorNumber == (int)ErrorCode.ClientNoConfigMode64)
            {
                description =Constants.GetString("Error.64NoConfigMode", culture);
            }
            else if (errorNumber == (int)ErrorCode.ClientNoVoIP64)
            {
                description =Constants.GetString("Error.64NoVoip", culture);
            }
            else if (errorNumber == (int)ErrorCode.ClientNoSiPass64)
            {
                description =Constants.GetString("Error.64NoSiPass", culture);
            }
            else if (errorNumber == (int)ErrorCode.ISearchError)
            {
                description =Constants.GetString("Error.ISearch", culture);
            }
            else if (errorNumber == (int)ErrorCode.ISearchWizardError)
            {
                description =Constants.GetString("Error.ISearchWizard", culture);
            }
            else if (errorNumber == (int)ErrorCode.ISearchWildClickin)
            {
                description =Constants.GetString("Error.ISearchWildClickin", culture);
            }
            else if (errorNumber == (int)ErrorCode.ISearchWrongFormat)
            {
                description =Constants.GetString("Error.ISearchWrongFormat", culture);
            }
            else if (errorNumber == (int)ErrorCode.ISearchTimeout)
            {
                description =Constants.GetString("Error.ISearchTimeout", culture);
            }
            else if (errorNumber == (int)ErrorCode.ISearchConnectionLost)
            {
                description =Constants.GetString("Error.ISearchConnectionLost", culture);
            }
            else if (errorNumber == (int)ErrorCode.ISearchThreadChaos)
            {
                description =Constants.GetString("Error.ISearchThreadChaos", culture);
            }
            else if (errorNumber == (int)ErrorCode.ISearchVideoCodec)
            {
                description =Constants.GetString("Error.ISearchVideoCodec", culture);
            }
            else if (errorNumber == (int)ErrorCode.LPRSQLUpdateFail)
            {
                description =Constants.GetString("Error.LPRSQLUpdateFail", culture);
            }
            else if (errorNumber == (int)ErrorCode.LPRSQLQueryFail)
            {
                description =Constants.GetString("Error.LPRSQLQueryFail", culture);
            }
            else if (errorNumber == (int)ErrorCode.CameraAccessDenied)
            {
                description =Constants.GetString("Error.CameraAccessDenied", culture);
            }
            else if (errorNumber == (int)ErrorCode.VideoSourceOrServerDeactivated)
            {
                description =Constants.GetString("Error.VideoSourceOrServerDeactivated", culture);
            }
            else if (errorNumber == (int)ErrorCode.CMSExceptionError)
            {
                description =Constants.GetString("Error.CMSExceptionError", culture);
            }
            else if (errorNumber == (int)ErrorCode.CMSDisplayAddError)
            {
                description =Constants.GetString("Error.CMSDisplayAddError", culture);
            }
            else if (errorNumber == (int)ErrorCode.CMSPerspectiveAddError)
            {
                description =Constants.GetString("Error.CMSPerspectiveAddError", culture);
            }
            else if (errorNumber == (int)ErrorCode.AlarmZoneNotDefined)
            {
                description =Constants.GetString("Error.AlarmZoneNotDefined", culture);
            }
            else if (errorNumber == (int)ErrorCode.CurrentZoneNotDefined)
            {
                description =Constants.GetString("Error.CurrentZoneNotDefined", culture);
            }
            else if (errorNumber == (int)ErrorCode.AlarmEventNotFound)
            {
                description =Constants.GetString("Error.AlarmEventNotFound", culture);
            }
            else if (errorNumber == (int)ErrorCode.StartAlarmRecordingError)
            {
                description =Constants.GetString("Error.StartAlarmRecordingError", culture);
            }
            else if (errorNumber == (int)ErrorCode.StopAlarmRecordingError)
            {
                description =Constants.GetString("Error.StopAlarmRecordingError", culture);
            }
            else if (errorNumber == (int)ErrorCode.DisplayMappingInComplete)
            {
                description =Constants.GetString("Error.DisplayMappingInComplete", culture);
            }
            else if (errorNumber == (int)ErrorCode.SOAPSessionTimeout)
            {
                description =Constants.GetString("Error.SOAPSessionTimeout", culture);
            }
            else if (errorNumber == (int)ErrorCode.WebClientUnknown)
            {
                description =Constants.GetString("Error_WebClientUnknown", culture);
            }
            else if (errorNumber == (int)ErrorCode.WebClientUnknown)
            {
                description =Constants.GetString("Error_WebClientSOAP", culture);
            }
            else if (errorNumber == (int)ErrorCode.WebClientCannotCreateSOAP)
            {
                description =Constants.GetString("Error_WebClientCannotCreateSOAP", culture);
            }
            else if (errorNumber == (int)ErrorCode.WebClientCannotCreateGateway)
            {
                description =Constants.GetString("Error_WebClientCannotCreateGateway", culture);
            }
            else if (errorNumber == (int)ErrorCode.WebClientAlgorithm)
            {
                description =Constants.GetString("Error_WebClientAlgorithm", culture);
            }
            else if (errorNumber == (int)ErrorCode.GatewayUnknown)
            {
                description = Constants.GetString("Error_GatewayUnknown", culture);
            }
            else if (errorNumber == (int)ErrorCode.GatewayMethodError)
            {
                description =Constants.GetString("Error_GatewayMethodError", culture);
            }
            else if (errorNumber == (int)ErrorCode.GatewayMethodException)
            {
                description =Constants.GetString("Error_GatewayMethodException", culture);
            }
            else if (errorNumber == (int)ErrorCode.GatewayClosed)
            {
                description =Constants.GetString("Error_GatewayClosed", culture);
            }
            else if (errorNumber == (int)ErrorCode.GatewayNotYetConnected)
            {
                description =Constants.GetString("Error_GatewayNotYetConnected", culture);
            }
            else if (errorNumber == (int)ErrorCode.GatewayAlreadyConnected)
            {
                description =Constants.GetString("Error_GatewayAlreadyConnected", culture);
            }
            else if (errorNumber == (int)ErrorCode.GatewayValueNull)
            {
                description =Constants.GetString("Error_GatewayValueNull", culture);
            }
            else if (errorNumber == (int)ErrorCode.RtspRequestFailed)
            {
                description =Constants.GetString("Error_RtspRequestFailed", culture);
            }
            else if (errorNumber == (int)ErrorCode.RtspNotReachable)
            {
                description =Constants.GetString("Error_RtspNotReachable", culture);
            }
            else if (errorNumber == (int)ErrorCode.RtspNoSessionID)
            {
                description =Constants.GetString("Error_RtspNoSessionID", culture);
            }
            else if (errorNumber == (int)ErrorCode.RtspClosedByRemoteHost)
            {
                description =Constants.GetString("Error_RtspClosedByRemoteHost", culture);
            }
            else if (errorNumber == (int)ErrorCode.TcpConnectionClosed)
            {
                description =Constants.GetString("Error_TcpConnectionClosed", culture);
            }
            else if (errorNumber == (int)ErrorCode.NetworkRequestNull)
            {
                description =Constants.GetString("Error_NetworkRequestNull", culture);
            }
            else if (errorNumber == (int)ErrorCode.NetworkSocketNull)
            {
                description =Constants.GetString("Error_NetworkSocketNull", culture);
            }
            else if (errorNumber == (int)ErrorCode.NetworkOutstreamNull)
            {
                description =Constants.GetString("Error_NetworkOutstreamNull", culture);
            }
            else if ((errorNumber <= -20020) && (errorNumber > -20030))
            {
                description =Constants.GetString("Error.SslFile", culture);
            }
            else if ((errorNumber <= -20030) && (errorNumber > -20040))
            {
                description =Constants.GetString("Error.SslConfig", culture);
            }
            else if ((errorNumber <= -20050) && (errorNumber > -20060))
            {
                description =Constants.GetString("Error.SslEmail", culture);
            }
            else if ((errorNumber <= -21620) && (errorNumber > -21630))
            {
                description =Constants.GetString("Error.REEntityMgr", culture);
            }
            else if ((errorNumber <= -21630) && (errorNumber > -21640))
            {
                description =Constants.GetString("Error.REMDB", culture);
            }
            else if ((errorNumber <= -21650) && (errorNumber > -21660))
            {
                description =Constants.GetString("Error.RECamera", culture);
            }
            else if ((errorNumber <= -21600) && (errorNumber > -21800))
            {
                description =Constants.GetString("Error.RECameraManagement", culture);
            }
            else if ((errorNumber <= -23030) && (errorNumber > -23040))
            {
                description =Constants.GetString("Error.MDBNetwork", culture);
            }
            else if ((errorNumber <= -23110) && (errorNumber > -23120))
            {
                description =Constants.GetString("Error.MDBEntMgr", culture);
            }
            else if ((errorNumber <= -23120) && (errorNumber > -23400))
            {
                description =Constants.GetString("Error.MDBDatabase", culture);
            }
            else if ((errorNumber < -19999) && (errorNumber > -20200))
            {
                description =Constants.GetString("Error.Ssl", culture);
            }
            else if ((errorNumber < -20199) && (errorNumber > -20300))
            {
                description =Constants.GetString("Error.SRPC", culture);
            }
            else if ((errorNumber < -20299) && (errorNumber > -20400))
            {
                description =Constants.GetString("Error.Proxy", culture);
            }
            else if ((errorNumber < -20399) && (errorNumber > -20500))
            {
                description =Constants.GetString("Error.Emp", culture);
            }
            else if ((errorNumber < -20899) && (errorNumber > -21000))
            {
                description =Constants.GetString("Error.LicenseMgr", culture);
            }
            else if ((errorNumber < -20999) && (errorNumber > -23000))
            {
                description =Constants.GetString("Error.RE", culture);
            }
            else if ((errorNumber < -22999) && (errorNumber > -24000))
            {
                description =Constants.GetString("Error.MDB", culture);
            }
            else if ((errorNumber < -24999) && (errorNumber > -26000))
            {
                description =Constants.GetString("Error.Core", culture);
            }
            else if ((errorNumber < -25999) && (errorNumber > -27000))
            {
                description =Constants.GetString("Error.Evt", culture);
            }
            else if ((errorNumber < -26999) && (errorNumber > -28000))
            {
                description =Constants.GetString("Error.Aut", culture);
            }
            else if ((errorNumber < -27999) && (errorNumber > -29000))
            {
                description =Constants.GetString("Error.Ent", culture);
            }
            else if ((errorNumber < -28999) && (errorNumber > -30000))
            {
                description =Constants.GetString("Error.Alarm", culture);
            }
            else if ((errorNumber < -32999) && (errorNumber > -34000))
            {
                description =Constants.GetString("Error.Client", culture);
            }
            else if ((errorNumber < -33999) && (errorNumber > -35000))
            {
                description = Constants.GetString("Error.AT", culture);
            }
            else if ((errorNumber < -34999) && (errorNumber > -36000))
            {
                description =Constants.GetString("Error.LM", culture);
            }            
            else if ((errorNumber < -39999) && (errorNumber > -41000))
            {
                description = Constants.GetString("Error_WebClient", culture);
            }
            // Every path ends here with a single string; an unmatched number yields the default
            // text and no exception is raised.
            return description;
        }

        /// <summary>
        /// Determines whether the current object is equal to another object.
        /// </summary>
        /// <returns>true if the current object is equal to the object, false otherwise.</returns>
        /// <param name="obj">An object to be compared to the current object.</param>
        public override bool Equals(object obj)
        {
            // Null is never equal to an Error, matching the == operator's handling of one null
            // side.
            if (obj == null)
                return false;

            // "as" yields null for any object that is not an Error, which the next check turns
            // into false.
            Error errToCompare = obj as Error;

            if (errToCompare == null)
                return false;

            // Only Number is compared; Code adds nothing, because both constructors derive it from
            // the same number. This agrees with GetHashCode and the == operator.
            return (this.Number == errToCompare.Number);
        }

        /// <summary>
        /// Serves as a hash function for the SolneDor.IVS.Error type that is suitable 
        /// for use in hashing algorithms and data structures like a hash table. 
        /// </summary>
        /// <returns>Return value: Type: System.Int32.
        /// A hash code for the current Error instance.
        /// </returns>
       public override int GetHashCode()
       {
           // The raw number is the hash, so Errors that are equal by Number always hash alike, as
           // Dictionary and HashSet require.
           return _no;
       }

       /// <summary>
       /// Implement the == operator. This is necessary because in C# classes have reference Equals semantics. This should be overloaded to eliminate any ambiguity surrounding the behavior of the Equals method of an object. 
       /// </summary>
       /// <returns>true if one error is equal to another, false otherwise.</returns>
       /// <param name="e1">The first error to be compared.</param>
       /// <param name="e2">The second error to be compared.</param>
       /// <seealso cref="Equals(Object)"/>
       public static bool operator == (Error e1, Error e2)
       {
           // Casting to object forces a reference test against null; writing e1 != null would call
           // this class's != operator, which calls == again and recurses without end.
           if ((object)e1 != null && (object)e2 != null)
               return (e1.Number == e2.Number);

           // Reached when at least one side is null: the result is true only if both are null, so
           // an Error instance never equals null.
           return ((object)e1 == null && (object)e2 == null);

       }

       /// <summary>
       /// Implement the != operator.
       /// </summary>
       /// <returns>true if one error not equal to another, false otherwise.</returns>
       /// <param name="e1">The first error to be compared.</param>
       /// <param name="e2">The second error to be compared.</param>
       public static bool operator != (Error e1, Error e2)
       {
           // Defined through == so the two operators cannot disagree, null operands included.
           return !(e1 == e2);
       }

       /// <summary>
       /// Backing fields for the shared instances; null until the matching property is first read.
       /// </summary>
       private static Error _errOK = null;
       private static Error _errUnknown = null;

       /// <summary>
       /// Returns that everything was fine.
       /// </summary>
       public static Error OK
       {
           get
           {
               // Created on first read and then reused, so Error.OK returns one instance; == still
               // compares by Number, so any Error built from ErrorCode.OK or its int value equals
               // it.
               if (_errOK == null)
               {
                   _errOK = new Error(ErrorCode.OK);
               }
               return _errOK;
           }
       }

       /// <summary>
       /// Returns an unknown error.
       /// </summary>
       public static Error Unknown
       {
           get
           {
               // Same lazy pattern; built from ErrorCode.Unknown, this instance equals any Error
               // whose raw number is Unknown's value, but not Errors made from undefined numbers,
               // which keep their own number even though their Code is Unknown.
               if (_errUnknown == null)
               {
                   _errUnknown = new Error(ErrorCode.Unknown);
               }
               return _errUnknown;
           }
       }
    }
}
