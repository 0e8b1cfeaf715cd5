/*
 * Two-state flag, ACTIVE or INACTIVE; an unset value is ACTIVE, the enum's 0.
 */
namespace FrameworkWebApi.Entities
{
    public enum Status
    {
        ACTIVE,
        INACTIVE
    }
}
