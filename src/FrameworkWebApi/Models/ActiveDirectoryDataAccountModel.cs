/*
 * Account data for a directory user identified by SamAccountName. It adds an LDAP container,
 * description, phone and a password-reset flag to the shared base.
 */
using System.DirectoryServices;

namespace FrameworkWebApi.Models
{
    public class ActiveDirectoryDataAccountModel : ActiveDirectoryDataAccountModelBase
    {
        public ActiveDirectoryDataAccountModel() : base() { }

        public string AdLdapContainer { get; set; }

        public string SamAccountName { get; set; }

        public override string UserPrincipalName
        {
            get
            {
                return SamAccountName + MailSufix;
            }
        }

        public string Description { get; set; }

        public string VoiceTelephoneNumber { get; set; }

        public bool ResetPassword { get; set; }
    }
}
