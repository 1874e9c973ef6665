/*
 * Builds asset names for an icon, animated or not, and for its sound.
 */
namespace BB.Features.ReelsEngine
{
    public interface IIconNameConvention
    {
        string GetName(int iconIndex, bool isAnimated);
        string GetSoundName(int iconIndex);
    }
}
