/*
 * Plain data holders: DataContext carries a client id, user names and a dynamically typed claims
 * object, while ReferenceContext carries only a year.
 */
using System.Security.Claims;
using System.Security.Principal;
using System.Web;

namespace FrameworkWebApi.Security
{
    public class DataContext
    {
        public string ClientId { get; set; }
        public string UserName { get; set; }
        public string DisplayName { get; set; }
        public dynamic Claims { get; set; }
    }
    public class ReferenceContext
    {
        public int Year { get; set; }
    }
}
