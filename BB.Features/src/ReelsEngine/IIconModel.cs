/*
 * Holds three int-to-int maps for static, animated and sound icons, and hands out icon counts per
 * reel, icon components by animated flag, and icon sounds.
 */
using Monosyne.Components;
using System.Collections.Generic;

namespace BB.Features.ReelsEngine
{
    public interface IIconModel
    {
        Dictionary<int, int> StaticIconsMapping { get; }
        Dictionary<int, int> AnimatedIconsMapping { get; }
        Dictionary<int, int> SoundsMapping { get; }

        int IconCount(int reelIndex);
        GameComponent Icon(int reelIndex, int iconIndex, bool animated);
        GameComponent GetIconSound(int iconIndex);
    }
}
