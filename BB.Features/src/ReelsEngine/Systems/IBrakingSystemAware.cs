/*
 * Lets a holder read or be given its braking system.
 */
namespace BB.Features.ReelsEngine.Systems
{
    public interface IBrakingSystemAware
    {
        BrakingSystem BrakingSystem { get; set; }
    }
}
