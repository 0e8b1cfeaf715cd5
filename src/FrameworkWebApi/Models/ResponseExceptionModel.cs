/*
 * Error response body that holds a single required message.
 */
using System.ComponentModel.DataAnnotations;

namespace FrameworkWebApi.Models
{
    public class ResponseExceptionModel
    {
        [Required]
        public string Message { get; set; }
    }
}
