/*
 * Wraps Active Directory lookups: probing whether a directory is reachable, finding a user entry
 * by account name, listing all account names, reading group memberships and setting a password.
 * Each method logs its call under a "[ActiveDirectory.Method]" prefix, catches every exception
 * itself and reports the outcome as an Error value instead of throwing. GetCurrentUser strips the
 * domain from the Windows identity and delegates to GetUser. GetUser's DirectoryEntry result is
 * the input that GetUserGroups and UpdatePass take. Every searcher is built without a root entry,
 * so all searches run against the domain the process currently uses.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Security.Principal;

using log4net;

namespace SolneDor.IVS.CoreServiceProxies
{

  
  /// <summary>
  /// Hilfsklasse zur Authentisierung über/Abfrage von Benutzerinformationen Active Directory.
  /// </summary>
  internal class ActiveDirectory
  {
    /// <summary>
    /// Class name used as the log prefix and returned by getName.
    /// </summary>
    private const string _class = "ActiveDirectory";

    /// <summary>
    /// Logger keyed by the declaring type, resolved once through reflection.
    /// </summary>
    private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    
    protected static string getName()
    {
      return _class;
    }

    /// <summary>
    /// Escapes the characters that carry meaning inside an LDAP filter value as a backslash and two
    /// hex digits, so the value cannot add wildcards or close the filter early. For example "a*b"
    /// becomes "a\2ab". A null input returns null, and all other characters are copied unchanged.
    /// </summary>
    private static string escapeFilterValue(string value)
    {
      if (value == null)
      {
        return null;
      }

      StringBuilder sb = new StringBuilder();
      foreach (char c in value)
      {
        switch (c)
        {
          case '\\':
            sb.Append("\\5c");
            break;
          case '*':
            sb.Append("\\2a");
            break;
          case '(':
            sb.Append("\\28");
            break;
          case ')':
            sb.Append("\\29");
            break;
          case '\0':
            sb.Append("\\00");
            break;
          default:
            sb.Append(c);
            break;
        }
      }
      return sb.ToString();
    }

    internal static Error IsActiveDirectoryAvailable()
    {
      string msg = "[" + getName() + ".IsActiveDirectoryAvailable]";
      _log.Info(msg);


      // With no root entry the searcher uses the current domain. FindOne throws when no directory
      // is reachable, and both catch blocks turn that into Error.Unknown.
      DirectorySearcher searcher = new DirectorySearcher((DirectoryEntry)null);
      try
      {
        searcher.FindOne();
      }
      catch (System.Runtime.InteropServices.COMException ce)
      {
        _log.Warn(msg, ce);
        return Error.Unknown;
      }
      catch (Exception e)
      {
        _log.Warn(msg, e);
        return Error.Unknown;
      }

      return Error.OK;
    }


    /// <summary>
    /// Looks up the directory entry of the account running the process. If the identity query
    /// itself throws, it returns AutPActiveDirectory with user null.
    /// </summary>
    internal static Error GetCurrentUser(out DirectoryEntry user)
    {
      string msg = "[" + getName() + ".GetCurrentUser]";
      _log.Info(msg);

      user = null;
      try
      {
        WindowsIdentity currentWindowsIdentity = WindowsIdentity.GetCurrent();
        string userName = currentWindowsIdentity.Name.Substring(currentWindowsIdentity.Name.IndexOf("\\") + 1);
        // von domain\\user trennen. Wahrscheinlich startet das Programm aber nicht in einer Domäne

        _log.Info(msg + " query for " + userName);

        // The Error from GetUser is passed on, so user is null only when the result is not OK.
        return GetUser(userName, out user);
      }
      catch (Exception e)
      {
        _log.Warn(msg, e);
        return new Error(ErrorCode.AutPActiveDirectory);
      }

      return Error.OK;
    }

    /// <summary>
    /// Fills samAccountNames with the sAMAccountName of each user object found. Entries that are
    /// null, lack properties or lack an account name are logged and skipped, as is any entry whose
    /// processing throws. Only a failure of the search itself returns AutPActiveDirectory, and by
    /// then the list may already hold some names.
    /// </summary>
    internal static Error GetAllUsers(out List<string> samAccountNames)
    {
      string msg = "[" + getName() + ".GetAllUsers]";
      _log.Info(msg);

      
      // Created before the search so callers get a non-null list on every path.
      samAccountNames = new List<string>();
      DirectorySearcher searcher = null;
      try
      {
        searcher = new DirectorySearcher((DirectoryEntry)null);
        searcher.Filter = "(objectCategory=user)";

        // SearchResultCollection :
        // Die .. SearchResult-Instanzen werden bei erstem Zugriff erzeugt, aber für nachfolgende Aufrufe gecachet.
        // Iteration wird nur ein mal durchgeführt, sollte also nicht so schlimm sein ...
        SearchResultCollection results = searcher.FindAll();
        _log.Debug(msg + " found " + results.Count + " users");

        foreach (SearchResult result in results)
        {
          if (result == null)
          {
            _log.Warn(msg + " SearchResult == null");
            continue;
          }

          try
          {
            DirectoryEntry entry = result.GetDirectoryEntry();
            if (entry == null)
            {
              _log.Warn(msg + " DirectoryEntry == null");
              continue;
            }

            _log.Info(msg + " Name = " + entry.Name);
            if (entry.Properties == null)
            {
              _log.Warn(msg + " DirectoryEntry.Properties == null");
              continue;
            }

            // An entry without an account name is skipped after its properties are logged, to show
            // what the directory did return.
            if (entry.Properties["sAMAccountName"] == null || entry.Properties["sAMAccountName"].Value == null)
            {
              _log.Warn(msg + "  de.Properties[\"sAMAccountName\"] == null || de.Properties[\"sAMAccountName\"].Value == null ");

              _log.Info(msg + " Valid properties are:");
              foreach (PropertyCollection col in entry.Properties)
              {
                _log.Info(msg + "   " + col.ToString() + ", " + col.Count + " Properties");
                foreach (string name in col.PropertyNames)
                {
                  _log.Info(msg + "     " + name + " / " + col[name].Value.ToString());
                }
              }
              
              continue;
            }
            samAccountNames.Add(entry.Properties["sAMAccountName"].Value.ToString());
            if (entry.Properties["DisplayName"] == null || entry.Properties["DisplayName"].Value == null)
            {
              _log.Info(msg + " [No Display Name] / " + entry.Properties["sAMAccountName"].Value.ToString());
            }
            else
            {
              _log.Info(msg + " " + entry.Properties["DisplayName"].Value.ToString() + " / " + entry.Properties["sAMAccountName"].Value.ToString());
            }
            
          }
          catch (Exception ex)
          {
            _log.Warn(msg + " Exception while processing " + result, ex);
          }
        }
      }
      catch (Exception e)
      {
        _log.Warn(msg, e);
        return new Error(ErrorCode.AutPActiveDirectory);
      }
      _log.Info(msg + " returning " + samAccountNames.Count + " names");
      return Error.OK;
    }

    /// <summary>
    /// Finds the single user object whose sAMAccountName equals samName. Zero matches give
    /// AutPADNoEntry and more than one give AutPADManyEntries, both with user left null. Only
    /// exactly one match yields OK with its DirectoryEntry.
    /// </summary>
    public static Error GetUser(string samName, out DirectoryEntry user)
    {
      string msg = "[" + getName() + ".GetUser]";
      _log.Info(msg + " [" + samName + "]");

      user = null;
      DirectorySearcher search = null;
      try
      {
        search = new DirectorySearcher((DirectoryEntry)null);

        // For samName "a*b" the filter is "(&(objectCategory=user)(sAMAccountName=a\2ab))", which
        // matches a literal asterisk rather than acting as a wildcard.
        search.Filter = "(&(objectCategory=user)(sAMAccountName=" + escapeFilterValue(samName) + "))";
        _log.Debug(msg + " " + search.Filter);

        SearchResultCollection results = search.FindAll();
        _log.Debug(msg + " found " + results.Count + " matching entries");

        if (results.Count == 0)
        {
          _log.Warn(msg);
          return new Error(ErrorCode.AutPADNoEntry);
        }
        if (results.Count > 1)
        {
          _log.Warn(msg);
          return new Error(ErrorCode.AutPADManyEntries);
        }
        _log.Debug(msg + " " + results[0]);
        user = results[0].GetDirectoryEntry();
        _log.Info(msg + " Result : " + user);
      }
      catch (Exception e)
      {
        _log.Warn(msg, e);
        return new Error(ErrorCode.AutPActiveDirectory);
      }
      return Error.OK;
    }

    /// <summary>
    /// Turns the memberof values of a user entry into plain group names, without duplicates and in
    /// first-seen order. user must be non-null, since its Name is logged before the try block. On
    /// an exception, groups stays an empty array and AutPActiveDirectory is returned.
    /// </summary>
    internal static Error GetUserGroups(DirectoryEntry user, out string[] groups)
    {
      string msg = "[" + getName() + ".GetUserGroups]";
      _log.Info(msg + " " + user.Name);

      groups = new string[] { };
      try
      {
        // OU= ... => Organisational Unit
        // DC= ... => Domain Component

        List<string> gl = new List<string>();
        PropertyValueCollection memberOf = user.Properties["memberof"];
        _log.Debug(msg + " memberof.Count = " + memberOf.Count);
        for (int i = 0; i < memberOf.Count; i++)
        {
          string item = memberOf[i].ToString();

          _log.Debug(msg + " memberof[ " + i + " ].ToString = [" + item + "]");

          // Only the first part of the distinguished name, split on commas, is taken as the group.
          // "CN=Ops,OU=X,DC=y" yields "Ops". A CN value that contains an escaped comma is cut at
          // that comma.
          foreach (string possibleGroup in item.Split(',').Take(1))
          {
            _log.Debug(msg + " possible group [" + possibleGroup + "]");
            // Values whose first part is not a CN component are logged and left out.
            if (possibleGroup.StartsWith("CN="))
            {
              var group = possibleGroup.Remove(0, 3);
              _log.Info(msg + " Member of Group : " + group);
              // Two memberships whose names share the same CN value reduce to one group name,
              // which is kept once.
              if (!gl.Contains(group))
              {
                gl.Add(group);
              }
            }
            else
            {
              _log.Info(msg + " Ignore entry : " + possibleGroup);
            }

          }
        }
        groups = gl.ToArray();
      }
      catch (Exception e)
      {
        _log.Warn(msg, e);
        return new Error(ErrorCode.AutPActiveDirectory);
      }
      return Error.OK;
    }

    /// <summary>
    /// Sets the password through the directory object's SetPassword method, and any failure is
    /// logged and returned as AutPActiveDirectory. user must be non-null, because its Name is
    /// logged first.
    /// </summary>
    internal static Error UpdatePass(DirectoryEntry user, string newPass)
    {
      string msg = "[" + getName() + ".UpdatePass]";
      _log.Info(msg + " " + user.Name);

      try
      {
        user.Invoke("SetPassword", new object[] { newPass });
      }
      catch(Exception e)
      {
        _log.Warn(msg, e);
        return new Error(ErrorCode.AutPActiveDirectory);
      }
      return Error.OK;
    }
  }
}
