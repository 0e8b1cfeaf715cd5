/*
 * Update payload for a user's name, identification and status, without password or roles.
 */
using FrameworkWebApi.Entities;

namespace FrameworkWebApi.Models
{
    public class UserPutModel
    {
        public string UserName { get; set; }
        public string Name { get;set; }
        public string Identification { get; set; }
        public Status Status { get; set; }
    }
}
