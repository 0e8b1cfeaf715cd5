/*
 * Common user fields: credentials, name, identification, and a role list that starts empty rather
 * than null.
 */
using System.Collections.Generic;

namespace FrameworkWebApi.Models
{
    public class UserBaseModel
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Name { get; set; }
        public string Identification { get; set; }
        public IList<string> Roles { get; set; } = new List<string>();
    }
}
