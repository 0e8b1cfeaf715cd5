/*
 * API model that carries an Id, a reference year and a Status.
 */
using FrameworkWebApi.Entities;

namespace FrameworkWebApi.Models
{
    public class ReferenceModel : Model
    {
        public int Year { get; set; }
        public Status Status { get; set; }
    }
}
