/*
 * Token response: access token, token type and expiry value, named with underscores to match the
 * serialized fields.
 */
using System.ComponentModel.DataAnnotations;

namespace FrameworkWebApi.Models
{
    public class TokenModel
    {
        [Required]
        public string Access_token { get; set; }

        [Required]
        public string Token_type { get; set; }

        [Required]
        public int Expires_in { get; set; }
    }
}
