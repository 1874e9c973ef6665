/*
 * Declares two ways to hand out a RewardModel: as craft symbols or as market currency.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Craft.Common
{
    public interface ICraftEventDispatcher
    {
        void GiveCraftSymbols(RewardModel reward);
        void GiveCraftMarketCurrency(RewardModel reward);
    }
}
