/*
 * Holds daily bonus settings read as game config; both path properties reduce bip to a bare file
 * name, so "ui/bonus.json" yields "bonus".
 */
using System.IO;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.DailyBonus
{
    public class DailyBonusConfig : GameConfigBase
    {
        public int version;
        public string gfx;
        public string bip;
        public bool IsDailyBonusIconShownReported;

        public string DailyBonusPath => Path.GetFileNameWithoutExtension(bip);
        public string DailyBonusWheelPath => Path.GetFileNameWithoutExtension(bip);
    }
}
