/*
 * Lets a holder read or be given the accelerating system it works with.
 */
namespace BB.Features.ReelsEngine.Systems
{
    public interface IAcceleratingSystemAware
    {
        AcceleratingSystem AcceleratingSystem { get; set; }
    }
}
