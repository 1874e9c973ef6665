/*
 * Fills the minigame's mixer item views from the prize list, index by index. Egg prizes only
 * switch their view to the egg state. Other prizes get a reward view that is created
 * asynchronously and placed into the view.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.Gacha.MiniGame.Views;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using Core;

namespace BB.Bingo.RoomModules.Gacha.Common
{
    internal class GachaMixerItemsInitializer : IGachaMixerItemsInitializer
    {
        private readonly IGachaInfoProvider _gachaInfoProvider;
        private readonly IRewardViewFactory _rewardViewFactory;

        public GachaMixerItemsInitializer(IGachaInfoProvider gachaInfoProvider, IRewardViewFactory rewardViewFactory)
        {
            _gachaInfoProvider = gachaInfoProvider;
            _rewardViewFactory = rewardViewFactory;
        }

        public async Task<IOperationResult> InitAsync(IReadOnlyList<IMixerItemView> views, CancellationToken token)
        {
            // The views list is indexed in parallel with Prizes, so it must hold at least
            // Prizes.Count items.
            for (var i = 0; i < _gachaInfoProvider.MinigameModel.Prizes.Count; i++)
            {
                if (token.IsCancellationRequested)
                {
                    // If cancellation is seen before an item is processed, the loop stops, and the
                    // method still falls through to Completed.
                    break;
                }

                var rewardModel = _gachaInfoProvider.MinigameModel.Prizes[i];
                if (rewardModel.Type == RewardType.GachaEgg)
                {
                    views[i].SetEgg();
                    continue;
                }
                
                // A creation that does not complete leaves that item's view unchanged, and the
                // loop moves on.
                var result = await _rewardViewFactory.CreateAsync(rewardModel, token);
                if (result.IsCompleted)
                {
                    if (token.IsCancellationRequested)
                    {
                        // Cancellation can arrive during the await. The new reward view is then
                        // disposed rather than attached, and the method reports Cancelled.
                        result.Result.Dispose();
                        return OperationResult.Cancelled;
                    }
                        
                    views[i].SetReward(result.Result);
                }
            }

            return OperationResult.Completed;
        }
    }
}
