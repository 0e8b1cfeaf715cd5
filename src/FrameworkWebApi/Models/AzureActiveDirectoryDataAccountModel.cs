/*
 * Account data for a user identified by MailNickname. It adds app client credentials, a group id
 * and alternate emails, with defaults for usage location, language and password policies.
 */
using System.Collections.Generic;
using System.DirectoryServices;

namespace FrameworkWebApi.Models
{
    public class AzureActiveDirectoryDataAccountModel : ActiveDirectoryDataAccountModelBase
    {
        public AzureActiveDirectoryDataAccountModel() : base() { }

        public string AppRootClientId { get; set; }

        public string AppRootClientSecret { get; set; }

        public string GroupId { get; set; }

        public override string UserPrincipalName
        {
            get
            {
                // Here the principal name comes from MailNickname plus MailSufix, not from
                // SamAccountName.
                return MailNickname + MailSufix;
            }
        }

        public string MailNickname { get; set; }

        public IList<string> OtherMails { get; set; }

        public string UsageLocation { get; set; } = "BR";

        public string PreferredLanguage { get; set; } = "pt-BR";

        public string PasswordPolicies { get; set; } = "None";
    }
}
