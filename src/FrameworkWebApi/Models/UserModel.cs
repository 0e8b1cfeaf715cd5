/*
 * Extends the base user with a client id, a status and the required last-changing user.
 */
using FrameworkWebApi.Entities;
using System.ComponentModel.DataAnnotations;

namespace FrameworkWebApi.Models
{
    public class UserModel : UserBaseModel
    {
        public string ClientId { get; set; }
        public Status Status { get; set; }
        [Required]
        public string UserLastChange { get; set; }
    }
}
