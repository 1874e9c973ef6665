/*
 * Shows two popups in a row when the rewards contain a positive coin reward for duplicate treasure
 * items. The first is a conversion popup with no input. After it finishes, an animation popup
 * receives the collection rewards and the coin total. Both popups use the calling controller's
 * view context and stop token. The overload without a city id reads it from the first reward's
 * options before running the same check.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Inventory.Popups.Collections.Views;
using BB.Features.Models.Rewards;
using BB.Utils;
using Monosyne;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BB.Features.Inventory.Popups.Collections
{
    public class OpenBlitzyTreasureDuplicatesConverterCommand : IOpenBlitzyTreasureDuplicatesConverterCommand
	{
		private readonly IShowPopupCommand _showPopupCommand;

		public OpenBlitzyTreasureDuplicatesConverterCommand(IShowPopupCommand showPopupCommand)
		{
			_showPopupCommand = showPopupCommand;
		}

        public Task ExecuteAsync(
            ControllerBase controller, 
            IReadOnlyList<RewardModel> rewards)
        {
            // First throws InvalidOperationException on an empty list, so callers must pass at
            // least one reward here.
            var cityId = rewards.First().Options.CityId;
            return ExecuteAsync(controller, cityId, rewards);
        }

        public async Task ExecuteAsync(
            ControllerBase controller, 
            int cityId, 
            IReadOnlyList<RewardModel> rewards)
        {
            // Any matching reward with an amount above zero is enough; zero or negative coin
            // amounts show nothing at all.
            var hasDuplicates = rewards.Any(r =>
                r.Event == RewardEvent.BlitzyTreasureDuplicateItemCoins && r.Amount > 0);

            if (hasDuplicates)
            {
                // The second popup starts only after the first popup's task completes, so the two
                // never overlap.
                await ShowConvertDuplicatesPopupAsync(controller);
                await ShowConvertDuplicatesAnimationPopupAsync(controller, rewards);
            }
        }

		private async Task ShowConvertDuplicatesPopupAsync(
            ControllerBase controller)
		{
			await _showPopupCommand.CreateAndShowPopupAsync<IBlitzyTreasureConvertDuplicatesPopup, Unit>(
				controller.ViewContext, controller.StopToken);
		}

        private async Task ShowConvertDuplicatesAnimationPopupAsync(
            ControllerBase controller,
            IReadOnlyList<RewardModel> rewards)
        {
            // Keeps only collection-type rewards whose amount is below -1. For example, -2 is
            // kept, while -1 and 0 are dropped.
            var collectionRewards = rewards.Where(r =>
                    r.Type.In(RewardType.Collection, RewardType.DynamicCollection, RewardType.FreeCollection)
                    && r.Amount < -1)
                .ToArray();

            // Takes the amount of the first duplicate-coin reward in list order. If several exist,
            // this may not be the positive one the check above found.
            var totalWin = rewards.First(r =>
                    r.Event == RewardEvent.BlitzyTreasureDuplicateItemCoins)
                .Amount;

            // The configuration delegate hands the filtered items and the coin total to the popup.
            await _showPopupCommand.CreateAndShowPopupAsync<IBlitzyTreasureConvertDuplicatesAnimation, Unit>(
                controller.ViewContext, controller.StopToken,
                popup => { popup.ShowCollectionItemsAsync(collectionRewards, totalWin); });
        }
    }
}
