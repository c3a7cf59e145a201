/*
 * Exposes localized UI text as static read-only properties, each reading a fixed resource key
 * through Constants.GetString on every access, so nothing is cached here. A few helpers build
 * messages from these strings: FormatError and FormatStrings join parts with blank lines, and the
 * GetInput...Message methods fill field names and values into format templates taken from the
 * properties. ForgottenStrings is a single public dictionary reachable from anywhere in the
 * program.
 */
namespace SolneDor.IVS.Globals
{
  using SolneDor.IVS;
  using System;
  using System.Collections.Generic;

  public static class CommonStrings
  {
    /// <summary>
    /// NameLabel and the other ...Label properties read their own keys, separate from the bare-word
    /// keys.
    /// </summary>
    public static string Name
    {
      get
      {
        return Constants.GetString("Common.Name");
      }
    }

    public static string NameLabel
    {
      get
      {
        return Constants.GetString("Common.NameLabel");
      }
    }

    public static string Description
    {
      get
      {
        return Constants.GetString("Common.Description");
      }
    }

    public static string General
    {
      get
      {
        return Constants.GetString("Common.General");
      }
    }

    public static string Active
    {
      get
      {
        return Constants.GetString("Common.Active");
      }
    }

    public static string Settings
    {
      get
      {
        return Constants.GetString("Common.Settings");
      }
    }

    public static string Options
    {
      get
      {
        return Constants.GetString("Common.Options");
      }
    }

    /// <summary>
    /// Reads a key under the String prefix rather than Common.
    /// </summary>
    public static string Unknown
    {
      get
      {
        return Constants.GetString("String.Unknown");
      }
    }

    public static string Date
    {
      get
      {
        return Constants.GetString("Common.Date");
      }
    }

    public static string Time
    {
      get
      {
        return Constants.GetString("Common.Time");
      }
    }

    public static string Server
    {
      get
      {
        return Constants.GetString("Common.Server");
      }
    }

    public static string ServerLabel
    {
      get
      {
        return Constants.GetString("Common.ServerLabel");
      }
    }

    public static string Host
    {
      get
      {
        return Constants.GetString("Common.Host");
      }
    }

    public static string HostLabel
    {
      get
      {
        return Constants.GetString("Common.HostLabel");
      }
    }

    public static string Port
    {
      get
      {
        return Constants.GetString("Common.Port");
      }
    }

    public static string PortLabel
    {
      get
      {
        return Constants.GetString("Common.PortLabel");
      }
    }

    /// <summary>
    /// The four size abbreviations each come from their own key; no unit conversion happens here.
    /// </summary>
    public static string ByteAbbr
    {
      get
      {
        return Constants.GetString("Common.ByteAbbreviation");
      }
    }

    public static string KiloByteAbbr
    {
      get
      {
        return Constants.GetString("Common.KiloByteAbbreviation");
      }
    }

    public static string MegaByteAbbr
    {
      get
      {
        return Constants.GetString("Common.MegaByteAbbreviation");
      }
    }

    public static string GigaByteAbbr
    {
      get
      {
        return Constants.GetString("Common.GigaByteAbbreviation");
      }
    }

    public static string Unlimited
    {
      get
      {
        return Constants.GetString("Common.Unlimited");
      }
    }

    public static string NoActionDefined
    {
      get
      {
        return Constants.GetString("Common.NoAction");
      }
    }

    /// <summary>
    /// The key comes from Constants.STR_ERROR rather than a literal; DialogCaptionError returns
    /// this same text.
    /// </summary>
    public static string Error
    {
      get
      {
        return Constants.GetString(Constants.STR_ERROR);
      }
    }

    /// <summary>
    /// DEFAULT ERRORMESSAGE IF NO ERROR-MESSAGE IS SPECIFIED
    /// </summary>
    public static string ErrorMessageDefault
    {
      get
      {
        return Constants.GetString(Constants.STR_DEFAULT_ERROR_MSG);
      }
    }

    public static string NeverShowAgain
    {
      get
      {
        return Constants.GetString("Common.NeverShowAgain");
      }
    }

    public static string LanguageSelection
    {
      get
      {
        return Constants.GetString("Common.LanguageSelection");
      }
    }

    /// <summary>
    /// Reuses Error, so an error dialog caption and the Error text are the same string.
    /// </summary>
    public static string DialogCaptionError
    {
      get
      {
        return Error;
      }
    }

    /// <summary>
    /// The Info, Warning and Question captions read keys under the DialogCaption prefix.
    /// </summary>
    public static string DialogCaptionInfo
    {
      get
      {
        return Constants.GetString("DialogCaption.Info");
      }
    }

    public static string DialogCaptionWarning
    {
      get
      {
        return Constants.GetString("DialogCaption.Warning");
      }
    }

    public static string DialogCaptionQuestion
    {
      get
      {
        return Constants.GetString("DialogCaption.Question");
      }
    }

    public static string Yes
    {
      get
      {
        return Constants.GetString("Common.Yes");
      }
    }

    public static string No
    {
      get
      {
        return Constants.GetString("Common.No");
      }
    }

    public static string OK
    {
      get
      {
        return Constants.GetString("Common.OK");
      }
    }

    public static string Cancel
    {
      get
      {
        return Constants.GetString("Common.Cancel");
      }
    }

    public static string New
    {
      get
      {
        return Constants.GetString("Common.New");
      }
    }

    public static string Delete
    {
      get
      {
        return Constants.GetString("Common.Delete");
      }
    }

    public static string Edit
    {
      get
      {
        return Constants.GetString("Common.Edit");
      }
    }

    public static string Exit
    {
      get
      {
        return Constants.GetString("Common.Exit");
      }
    }

    /// <summary>
    /// Read from the TimeRange group of keys, as is Always.
    /// </summary>
    public static string Never
    {
      get
      {
        return Constants.GetString("TimeRange.Never");
      }
    }

    public static string Always
    {
      get
      {
        return Constants.GetString("TimeRange.Always");
      }
    }

    public static string User
    {
      get
      {
        return Constants.GetString("Common.User");
      }
    }

    public static string UserLabel
    {
      get
      {
        return Constants.GetString("Common.UserLabel");
      }
    }

    public static string Group
    {
      get
      {
        return Constants.GetString("Common.Group");
      }
    }

    public static string Password
    {
      get
      {
        return Constants.GetString("Common.Password");
      }
    }

    public static string PasswordLabel
    {
      get
      {
        return Constants.GetString("Common.PasswordLabel");
      }
    }

    public static string Location
    {
      get
      {
        return Constants.GetString("Common.Location");
      }
    }

    public static string LocationLabel
    {
      get
      {
        return Constants.GetString("Common.LocationLabel");
      }
    }

    public static string AuthorizationDenied
    {
      get
      {
        return Constants.GetString("Common.AuthorizationDenied");
      }
    }

    public static string AlarmRecording
    {
      get
      {
        return Constants.GetString("Common.AlarmRecording");
      }
    }

    public static string StandardRecording
    {
      get
      {
        return Constants.GetString("Common.StandardRecording");
      }
    }

    /// <summary>
    /// Template for GetInputEmptyMessage. string.Format passes the field name as argument 0, so a
    /// template referring to a higher index would throw FormatException.
    /// </summary>
    public static string InputEmpty
    {
      get
      {
        return Constants.GetString("Common.Empty");
      }
    }

    public static string InputInvalid
    {
      get
      {
        return Constants.GetString("Common.InvalidEntry");
      }
    }

    public static string AnalyticsObjectHuman
    {
      get
      {
        return Constants.GetString("Analytics.Object.Human");
      }
    }

    public static string AnalyticsObjectVehicle
    {
      get
      {
        return Constants.GetString("Analytics.Object.Vehicle");
      }
    }

    /// <summary>
    /// These two keys use an underscore separator instead of a dot.
    /// </summary>
    public static string ChangeToComplexMsg
    {
      get
      {
        return Constants.GetString("Common_ChangeToComplexMsg");
      }
    }

    public static string ChangeToComplexDesc
    {
      get
      {
        return Constants.GetString("Common_ChangeToComplexDesc");
      }
    }

    /// <summary>
    /// This key lives under the Wizard prefix.
    /// </summary>
    public static string Assistent
    {
      get
      {
        return Constants.GetString("Wizard.Assistent");
      }
    }

    /// <summary>
    /// Builds message text in up to three blocks, separated by a blank line. The first block is
    /// msg, or ErrorMessageDefault when msg is null or empty. Next comes error.ToString() when
    /// error is not null, then desc when it is non-empty. Example: msg "Save failed", error null
    /// and desc "Disk full" give "Save failed", NewLine, NewLine, "Disk full".
    /// </summary>
    public static string FormatError(string msg, SolneDor.IVS.Error error, string desc)
    {
      string tmpError = "";

      if (msg != null && !string.Empty.Equals(msg))
      {
        tmpError = msg;
      }
      else
      {
        tmpError = CommonStrings.ErrorMessageDefault;
      }

      if (error != null)
      {

        // Two NewLines leave one empty line between blocks.
        tmpError = tmpError + System.Environment.NewLine +
                   System.Environment.NewLine + error.ToString();
      }

      if (desc != null && !string.Empty.Equals(desc))
      {

        tmpError = tmpError + System.Environment.NewLine +
                   System.Environment.NewLine + desc;
      }

      return tmpError;
    }

    /// <summary>
    /// Joins str1 and str2 with a blank line. When str2 is null or empty, str1 comes back
    /// unchanged, even if it is itself null.
    /// </summary>
    public static string FormatStrings(string str1, string str2)
    {

      if (str2 == null || string.Empty.Equals(str2))
        return str1;

      return str1 + System.Environment.NewLine + System.Environment.NewLine + str2;
    }

    public static string GetInputEmptyMessage(string fieldname)
    {
      return string.Format(CommonStrings.InputEmpty, fieldname);
    }

    public static string GetInputNotValidMessage(string fieldname)
    {
      return string.Format(CommonStrings.InputInvalid, fieldname);
    }

    public static string InputNotANumber
    {
      get
      {
        return Constants.GetString("Common.NotANumber");
      }
    }

    /// <summary>
    /// Argument 0 is the field name and argument 1 the rejected input, so the template may use {0}
    /// and {1}.
    /// </summary>
    public static string GetInputNotANumberMessage(string fieldname, string inputvalue)
    {
      return string.Format(CommonStrings.InputNotANumber, fieldname, inputvalue);
    }

    public static string InputNotInRange
    {
      get
      {
        return Constants.GetString("Common.InvalidRange");
      }
    }

    /// <summary>
    /// Passes fieldname, min and max as arguments 0 to 2 of the range template.
    /// </summary>
    public static string GetInputNotInRangeMessage(string fieldname, int min, int max)
    {
      return string.Format(CommonStrings.InputNotInRange, fieldname, min, max);
    }

    /// <summary>
    /// Shorthand with min fixed at 0: GetInputNotInRangeMessage("Port", 10) equals
    /// GetInputNotInRangeMessage("Port", 0, 10).
    /// </summary>
    public static string GetInputNotInRangeMessage(string fieldname, int max)
    {
      return GetInputNotInRangeMessage(fieldname, 0, max);
    }

    /// <summary>
    /// Uses InputNotAValidPort, declared below; the argument order matches
    /// GetInputNotANumberMessage.
    /// </summary>
    public static string GetInputNotAValidPortMessage(string fieldname, string inputvalue)
    {
      return string.Format(CommonStrings.InputNotAValidPort, fieldname, inputvalue);
    }

    public static string InputNotAValidPort
    {
      get
      {
        return Constants.GetString("Common.NotAValidPort");
      }
    }

    public static string OpenConfiguration
    {
      get
      {
        return Constants.GetString("Common.OpenConfiguration");
      }
    }

    /// <summary>
    /// One static, mutable instance created with the class. Dictionary does not synchronize
    /// concurrent writes.
    /// </summary>
    public static Dictionary<string, string> ForgottenStrings = new Dictionary<string, string>();
  }
}
