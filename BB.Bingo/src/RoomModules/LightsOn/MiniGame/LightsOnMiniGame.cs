/*
 * Runs the lights-on pick mini game on top of PickMiniGameBase. Before showing, it sets the lamp
 * icons from the reward model, and the pick manager it builds allows LightsCount + SuperLightCount
 * picks. OnPickedAsync handles a picked item: it decides from the picked-items count whether the
 * item is a super item, and takes the next reward list for that kind through the two index fields.
 * It then loads the item animation resource and the reward views and hands them to the view. When
 * the picks finish, it waits a fixed time on the frame pulse before completing.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Managers.Picks;
using BB.Bingo.Common.Managers.Picks.MultiPick;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.MiniGame.Pick;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.LightsOn.Common;
using BB.Bingo.RoomModules.LightsOn.Common.Models;
using BB.Bingo.RoomModules.LightsOn.MiniGame.Views;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.MiniGame;
using BB.Controllers;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.UI.ShowingBehavior;
using Core;
using Monosyne;

namespace BB.Bingo.RoomModules.LightsOn.MiniGame
{
    internal class LightsOnMiniGame : PickMiniGameBase<ILightsOnMiniGameView, LightsOnMiniGameModel>
    {
        /// <summary>
        /// Passed to the pick manager factory as its auto-pick delay, in milliseconds.
        /// </summary>
        private const int AutoPicksDelayMs = 500;
        /// <summary>
        /// Time OnFinishedAsync waits on the frame pulse after the picks end, in milliseconds.
        /// </summary>
        private const int CompleteTimeoutMs = 4500;

        private readonly LightsOnRewardModel _lightsOnReward;
        private readonly string _itemAnimationPath;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ILightsOnRewardViewFactory _lightsOnRewardViewFactory;
        private readonly IMultiItemsAutoPickManagerFactory _pickManagerFactory;
        private readonly IFramePulse _framePulse;
        
        /// <summary>
        /// Position of the next entry to take from ItemsRewards; it advances once per normal pick,
        /// so the n-th normal pick gets ItemsRewards[n-1].
        /// </summary>
        private int _currentRewardIndex;
        /// <summary>
        /// Position of the next entry to take from SuperItemsRewards; it advances once per super
        /// pick.
        /// </summary>
        private int _currentSuperRewardIndex;

        public LightsOnMiniGame(LightsOnMiniGameModel model, 
            ILightsOnMiniGameView view,
            ICreateResourceCommand createResourceCommand,
            ILightsOnRewardViewFactory lightsOnRewardViewFactory,
            IMultiItemsAutoPickManagerFactory pickManagerFactory,
            Func<IPromosManager> roundPromosManagerCreateFunc,
            IMiniGamePromoViewFactory promoTimerViewFactory,
            ControllerBase controller) : base(model, view, roundPromosManagerCreateFunc, 
            promoTimerViewFactory, controller)
        {
            _createResourceCommand = createResourceCommand;
            _lightsOnRewardViewFactory = lightsOnRewardViewFactory;
            _pickManagerFactory = pickManagerFactory;
            _lightsOnReward = model.LightsOnReward;

            _itemAnimationPath = model.ItemAnimationPath;

            // Taken from the view, so the pick manager and the finish wait run on the same frame
            // pulse as the view's content.
            _framePulse = MiniGameView.Content.Game.FramePulse;
        }

        public override RoundMiniGamePriority Priority => RoundMiniGamePriority.LightOn;

        public override Task OnShowingAsync(CancellationToken token)
        {
            // Runs before the base show step, so the first LightsCount icons show as normal lights
            // and the next SuperLightCount icons as promo lights.
            MiniGameView.SetLightsStates(_lightsOnReward.LightsCount, _lightsOnReward.SuperLightCount);

            return base.OnShowingAsync(token);
        }

        public override Task OnShowAsync(IViewContext viewContext, IShowingBehavior showingBehavior, CancellationToken token)
        {
            // The showing behavior passed in is not used; a MiniGameGenericShowingBehavior over
            // the mini game view takes its place.
            return base.OnShowAsync(viewContext, new MiniGameGenericShowingBehavior(MiniGameView), token);
        }

        protected override async Task OnPickedAsync(ItemSelection item)
        {
            // Super items start once more than LightsCount items have been picked: with
            // LightsCount 3, counts 1 to 3 give normal items and a count of 4 gives the first
            // super item.
            var isSuperItem = _lightsOnReward.LightsCount < PicksItemsManager!.GetPickedItems().Count;
            // Advances the reward index for the chosen kind, so it must run exactly once per pick.
            var itemRewards = GetItemRewards(isSuperItem);

            // Both loads use StopToken, and the reward views are created even if the animation
            // load did not complete.
            var itemAnimViewOperation = await CreateAnimationViewAsync(StopToken);
            
            var rewardsViews = await CreateRewardsViewsAsync(itemRewards, StopToken);

            // Without the item animation view nothing is shown, so the reward views made for this
            // pick are disposed instead of attached, though the reward index has already moved on.
            if (itemAnimViewOperation.IsCompleted)
            {
                var itemAnimView = itemAnimViewOperation.Result;

                await MiniGameView.PlaySelectLampAnimationAsync(item.Index, isSuperItem, itemAnimView, rewardsViews);
            }
            else
            {
                rewardsViews.ForEach(v => v.Dispose());
            }
        }

        protected override Task OnFinishedAsync(PicksResult picksResult)
        {
            // Keeps the mini game on screen for CompleteTimeoutMs (4500 ms) before it finishes;
            // the picks result is not read.
            return GameTimer.Wait(CompleteTimeoutMs, _framePulse);
        }

        protected override IMultiItemsPickManager CreatePickItemsManager()
        {
            // The total pick count is normal plus super lights, e.g. 3 + 2 gives 5 picks, passed
            // with the reward's TimeLimitS and AutoPicksDelayMs.
            return _pickManagerFactory.Create(_lightsOnReward.LightsCount + _lightsOnReward.SuperLightCount, 
                MiniGameView, _lightsOnReward.TimeLimitS, AutoPicksDelayMs, _framePulse);
        }

        private Task<OperationResult<ILightsOnItemAnimationView>> CreateAnimationViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<ILightsOnItemAnimationView>(_itemAnimationPath, DownloadSettings.Default, token);
        }

        private IReadOnlyCollection<LightsOnItemRewardModel> GetItemRewards(bool isSuperItem)
        {
            IReadOnlyList<LightsOnItemRewardModel> rewards;

            if (isSuperItem)
            {
                // SuperItemsRewards needs an entry for every super pick; an index past its end
                // throws.
                rewards = _lightsOnReward.SuperItemsRewards[_currentSuperRewardIndex];
                _currentSuperRewardIndex++;
            }
            else
            {
                // ItemsRewards likewise needs one entry per normal pick, up to LightsCount.
                rewards = _lightsOnReward.ItemsRewards[_currentRewardIndex];
                _currentRewardIndex++;
            }

            return rewards;
        }

        private async Task<List<IContentView>> CreateRewardsViewsAsync(IReadOnlyCollection<LightsOnItemRewardModel> itemRewards, CancellationToken token)
        {
            // Rewards whose view does not complete are skipped, so the list can be shorter than
            // itemRewards and keeps the order of the views that loaded.
            var rewardViews = new List<IContentView>(itemRewards.Count);

            foreach (var itemReward in itemRewards)
            {
                // Views are created one after another, each awaited before the next starts.
                var rewardViewOperation = await _lightsOnRewardViewFactory.CreateAsync(itemReward, token);

                if (rewardViewOperation.IsCompleted)
                {
                    rewardViews.Add(rewardViewOperation.Result);
                }
            }

            return rewardViews;
        }
    }
}
