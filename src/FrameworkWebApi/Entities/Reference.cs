/*
 * An entity that holds a reference year and its Status.
 */
namespace FrameworkWebApi.Entities
{
    public class Reference : Entity
    {
        public virtual int Year { get; set; }
        public virtual Status Status { get; set; }
    }
}
