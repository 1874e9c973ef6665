/*
 * Fills the daily bonus statistics table from a list of info view models.
 */
using BB.Features.DailyBonus.Models;
using System.Collections.Generic;

namespace BB.Features.DailyBonus.Views
{
    public interface IDailyBonusStatisticsViewComponent
    {
        void SetData(IReadOnlyList<DailyBonusInfoViewModel> items);
    }
}
