/*
 * Shared account data for directory account models: name parts, display name, mail suffix and
 * password options. Name appends NameSufix. GivenName and Surname are derived from Name, and the
 * suffix is removed before the surname is taken. DisplayName is built from GivenName and Surname
 * when no explicit value is set; otherwise an explicit value is shortened to its first and last
 * words.
 */
using FrameworkWebApi.Utilities;
using System;
using System.DirectoryServices;
using System.Web;
using FrameworkWebApi.Exceptions;

namespace FrameworkWebApi.Models
{
    public abstract class ActiveDirectoryDataAccountModelBase
    {
        private string _displayName;
        private string _name;

        protected ActiveDirectoryDataAccountModelBase()
        {
        }

        /// <summary>
        /// This is get-only with no body, so it returns null unless a subclass overrides it.
        /// </summary>
        public virtual string UserPrincipalName { get; }

        public virtual string Name
        {
            get
            {
                return _name + (string.IsNullOrEmpty(NameSufix) ? string.Empty : NameSufix);
            }
            set
            {
                _name = value;
            }
        }

        public virtual string NameSufix { get; set; }

        public virtual string DisplayName
        {
            get
            {
                // With no explicit value but a given name, the name parts are used. For example,
                // Name "first middle last" gives "first last".
                if (string.IsNullOrEmpty(_displayName) && !string.IsNullOrEmpty(GivenName))
                {
                    return GivenName + " " + Surname;
                }
                else if (FullDisplayName)
                {
                    return _displayName;
                }
                else
                {
                    // When FullDisplayName is false, an explicit value keeps only its first and
                    // last words, so "a b c" becomes "a c". A single word gives that word followed
                    // by a trailing space.
                    var firstWord = _displayName.FirstWord();
                    var lastWord = _displayName.LastWord();

                    return firstWord + " " + (firstWord != lastWord ? lastWord : string.Empty);
                }
            }
            set { _displayName = value; }
        }

        public virtual bool FullDisplayName { get; set; }

        public virtual string GivenName
        {
            get
            {
                return Name.FirstWord();
            }
        }

        public virtual string Surname
        {
            get
            {
                // The suffix is stripped first, so NameSufix never ends up as the surname. A
                // one-word name gives an empty Surname.
                var surname = (string.IsNullOrEmpty(NameSufix) ? Name : Name.Replace(NameSufix, string.Empty)).LastWord();

                return surname != GivenName ? surname : string.Empty;
            }
        }

        public string MailSufix { get; set; }

        public string Password { get; set; }

        public bool GeneratePassword { get; set; }

        public int PasswordLength { get; set; } = 10;

        public bool ForceChangePasswordNextLogin { get; set; }

        public bool AccountEnabled { get; set; } = true;
    }
}
