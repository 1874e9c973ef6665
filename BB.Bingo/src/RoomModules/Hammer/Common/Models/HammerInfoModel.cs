/*
 * Holds the hammer module's settings from the init block as read-only values that are never
 * changed after construction. SkinName feeds the asset bundle paths, and IsHiddenMode makes the
 * info provider report the module inactive and ignore later payloads.
 */
namespace BB.Bingo.RoomModules.Hammer.Common.Models
{
    public class HammerInfoModel
    {
        public readonly string SkinName;
        public readonly bool IsHiddenMode;

        public readonly int DragonSize;
        public readonly int DragonMaxFlameSize;
        public readonly int RegularItemValue;
        public readonly int DragonMinFlameSize;
        public readonly int DragonMaxFlameSizePromo;

        /// <summary>
        /// The constructor takes its values in a different order from the field declarations, so
        /// callers must match the parameter names.
        /// </summary>
        public HammerInfoModel(string skinName, bool isHiddenMode, int dragonMaxFlameSize,
            int dragonMaxFlameSizePromo, int dragonSize, int regularItemValue, int dragonMinFlameSize)
        {
            SkinName = skinName;
            IsHiddenMode = isHiddenMode;

            DragonMaxFlameSize = dragonMaxFlameSize;
            DragonMaxFlameSizePromo = dragonMaxFlameSizePromo;
            DragonSize = dragonSize;
            RegularItemValue = regularItemValue;
            DragonMinFlameSize = dragonMinFlameSize;
        }
    }
}
