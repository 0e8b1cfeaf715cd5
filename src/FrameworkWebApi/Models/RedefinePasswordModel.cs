/*
 * Password reset request; the user name, new password and identification must all be supplied.
 */
using System.ComponentModel.DataAnnotations;

namespace FrameworkWebApi.Models
{
    public class RedefinePasswordModel
    {
        [Required]
        public string UserName { get; set; }

        [Required]
        public string NewPassword { get; set; }

        [Required]
        public string Identification { get; set; }
    }
}
