/*
 * Applies configuration to a daily bonus collect view passed in by the caller.
 */
using BB.Features.DailyBonus.Views;

namespace BB.Features.DailyBonus
{
    public interface IDailyBonusCollectViewConfigurator
    {
        void Configure(IDailyBonusCollectView view);
    }
}
