/*
 * Abstract model base that adds an integer Id to BaseModel.
 */
using System.ComponentModel.DataAnnotations;

namespace FrameworkWebApi.Models
{
    public abstract class Model : BaseModel
    {
        public int Id { get; set; }
    }
}
