/*
 * Implicit values 0 to 3 in declaration order; default(FishTankSize) is Small.
 */
namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Communication.Models
{
    internal enum FishTankSize
    {
        Small,
        Medium,
        Large,
        Largest
    }
}
