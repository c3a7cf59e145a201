/*
 * Pairs a Profile with a free-text comment in a serializable holder. The constructor sets both
 * through the public properties, which read and write the two backing fields directly with no
 * checks.
 */
using System;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.CoreServiceProxies
{
    [Serializable] 
    public class LoginProfileComment
    {
        private Profile _profile;
        private string _comment;

        public LoginProfileComment(Profile profile, string comment)
        {
            Profile = profile;
            Comment = comment;
        }

        public Profile Profile
        {
            get { return _profile; }
            set { _profile = value; }
        }

        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }
    }
}
