/*
 * Mutable values handed to ShowBonusStartPopupAsync, with IsAdditional picking First or Additional
 * unless a super bonus applies.
 */
using BB.Slots.Common.Flow.Modules.BonusSpin.Views;

namespace BB.Slots.Common.Flow.Modules.BonusSpin.Data
{
    public class BonusStartPopupParams
    {
        public int SpinsCount;
        public int SpinsType;
        public int Multiplier;
        public int ProgressiveLevel;
        public bool IsAdditional;
    }
}
