/*
 * Builds the view shown for one lights-on reward. It loads the reward prefab from the info
 * provider's mini-game reward path and builds the item view for the reward model in a single
 * transactional step. It then fills the prefab with the item view and a description text. The old
 * reward's text is added only when a better-amount promo is running in the current round and the
 * item carries an old reward.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomModules.LightsOn.Common.Models;
using BB.Bingo.RoomModules.LightsOn.MiniGame.Views;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Rewards;
using BB.UnitOfWork;
using Core;

namespace BB.Bingo.RoomModules.LightsOn.Common
{
    internal class LightsOnRewardViewFactory : ILightsOnRewardViewFactory
    {
        private readonly ILightsOnInfoProvider _infoProvider;
        private readonly IBingoRoomPromosService _cityPromosService;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;

        public LightsOnRewardViewFactory(
            ILightsOnInfoProvider infoProvider,
            IBingoRoomPromosService cityPromosService, 
            ICreateResourceCommand createResourceCommand, 
            IRewardViewFactory rewardViewFactory,
            IRewardDescriptionTextCreator rewardDescriptionTextCreator)
        {
            _infoProvider = infoProvider;
            _cityPromosService = cityPromosService;
            _createResourceCommand = createResourceCommand;
            _rewardViewFactory = rewardViewFactory;
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
        }
        
        public async Task<OperationResult<ILightsOnRewardView>> CreateAsync(LightsOnItemRewardModel itemReward,
            CancellationToken token)
        {
            // Both creations go through the transactions facade as a pair, whose result gives both
            // views together.
            var createResult = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => _createResourceCommand.ExecuteAsync<ILightsOnRewardView>(
                    path: _infoProvider.MiniGamePaths.RewardPath,
                    token: token),
                () => _rewardViewFactory.CreateAsync(itemReward.Reward, token),
                token);

            // On cancellation the empty result carries no view.
            if (createResult.IsCancelled) return new OperationResult<ILightsOnRewardView>();

            var (rewardView, itemView) = createResult.Result;

            var description = getRewardDescription(itemReward.Reward);
            rewardView.Configure(itemView, description);
            
            // The old text shows what the reward would have been without the promo, so it appears
            // only while a better-amount promo is active.
            bool isIncreaseCoinsForRound =
                _cityPromosService.IsAnyPromoActiveInRound(
                    new[] {PromoType.BetterAmount});
            if (isIncreaseCoinsForRound && itemReward.HasOldReward)
            {
                rewardView.SetOldText(getRewardDescription(itemReward.OldReward));    
            }

            return new OperationResult<ILightsOnRewardView>(rewardView);
        }

        /// <summary>
        /// The description comes from the reward type plus an options object built from the
        /// reward's item id and amount.
        /// </summary>
        private string getRewardDescription(RewardModel reward)
            => _rewardDescriptionTextCreator.Create(reward.Type,
                new Options()
                {
                    Id = reward.ItemId,
                    Amount = reward.Amount,
                    ExpirationTime = reward.Amount
                });
    }
}
