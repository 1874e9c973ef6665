/*
 * Fills a daily bonus collect view's info table from the facade's current bonus model. Configure
 * reads the model, CreateData flattens its credits list and then its coins list into one list of
 * row view models, each list kept in its own order, and the whole list goes to the table in a
 * single SetData call.
 */
using System.Collections.Generic;
using BB.Features.DailyBonus.Models;
using BB.Features.DailyBonus.Views;
using BB.Utils;

namespace BB.Features.DailyBonus
{
    public class DailyBonusCollectViewConfigurator : IDailyBonusCollectViewConfigurator
    {
        private readonly IDailyBonusFacade _dailyBonusFacade;

        public DailyBonusCollectViewConfigurator(IDailyBonusFacade dailyBonusFacade)
        {
            _dailyBonusFacade = dailyBonusFacade;
        }

        public void Configure(IDailyBonusCollectView view)
        {
            var infoData = CreateData(_dailyBonusFacade.DailyBonus);
            view.InfoTable.SetData(infoData);
        }

        private static IReadOnlyList<DailyBonusInfoViewModel> CreateData(DailyBonusModel model)
        {
            var viewModels = new List<DailyBonusInfoViewModel>();
            PropagateInfo(DailyBonusInfoColumnType.Credits, model.CreditsInfo, viewModels);
            PropagateInfo(DailyBonusInfoColumnType.Coins, model.CoinsInfo, viewModels);
            return viewModels;
        }

        private static void PropagateInfo(DailyBonusInfoColumnType columnType,
            IReadOnlyList<DailyBonusInfoModel> infoList,
            List<DailyBonusInfoViewModel> viewModels)
        {
            // A null or empty list adds no rows, so a model with only coin entries yields coin
            // rows alone.
            if (infoList.IsNullOrEmpty())
            {
                return;
            }

            foreach (var info in infoList)
            {
                // Limited-time entries become the limited-time subtype carrying the expiration and
                // no highlight; all other entries carry the highlight flag instead.
                var viewModel = info.LimitedTime
                    ? new DailyBonusInfoLimitedTimeViewModel(columnType, info.Title, info.Amount, info.Expiration)
                    : new DailyBonusInfoViewModel(columnType, info.Title, info.Amount, info.Highlight);
                viewModels.Add(viewModel);
            }
        }
    }
}
