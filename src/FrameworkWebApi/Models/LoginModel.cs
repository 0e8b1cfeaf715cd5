/*
 * Login request body; both the user name and the password are required.
 */
using System.ComponentModel.DataAnnotations;

namespace FrameworkWebApi.Models
{
    public class LoginModel
    {
        [Required]
        public string UserName { get; set; }

        [Required]
        public string Password { get; set; }
    }
}
