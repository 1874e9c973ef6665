/*
 * Creates an apparatus reel from its parameter object.
 */
namespace BB.Slots.Common.Reels
{
    public interface IApparatusReelFactory
    {
        ApparatusReel Create(ApparatusReelParams parameters);
    }
}
