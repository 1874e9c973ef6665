/*
 * Round-summary state for the LightsOn modifier that plays a fly animation for each reward.
 * ShowRewardsAsync walks the SummaryRewards list held in its parameters one reward at a time. For
 * each reward it runs a counter update alongside an animation chosen by reward type, and waits for
 * both before moving on. Time-charge and prize-pool rewards fly a collection view sized to the mod
 * view's collection placeholder. Timefreeze powerups play an announce-then-blink sequence. Any
 * other type uses the factory's generic accrued fly animation. ShowModViewAsync plays the summary
 * sound and shows the state view and mod view together.
 */
using BB.Assets;
using BB.Bingo.Common.Actions;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Features.Models.Rewards;
using BB.Features.RoundResults.View;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.V3;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.LightsOn.RoundSummary
{
    internal class LightsOnState : SimplePlayableWithCounterStateBase
    {
        /// <summary>
        /// Animator state names on the announce object: the sequence resets to "default", waits
        /// through "show", then returns to "default".
        /// </summary>
        private const string ShowState = "show";
        private const string DefaultState = "default";

        /// <summary>
        /// Kept so ShowRewardsAsync can reach SummaryRewards; the base class receives the same
        /// parameters.
        /// </summary>
        private readonly LightsOnStateParameters                       _parameters;
        private readonly IRoundSummaryRewardsAnimationsFactory         _animationsFactory;
        private readonly IFeatureModsSoundPlayerProvider               _modsSoundPlayerProvider;
        private readonly BB.Bingo.Room.Common.Sounds.IBingoRoomSoundsPlayer _soundPlayer;
        private readonly BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.IRoundSummaryRewardItemsFactory _rewardItemsFactory;

        public LightsOnState(LightsOnStateParameters                  parameters,
                             IUiFactory                               uiFactory,
                             IModsSummaryViewFactory                  modsSummaryViewFactory,
                             IRoundSummaryRewardsAnimationsFactory    animationsFactory,
                             IFeatureModsSoundPlayerProvider          modsSoundPlayerProvider,
                             BB.Bingo.Room.Common.Sounds.IBingoRoomSoundsPlayer    soundPlayer,
                             BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.IRoundSummaryRewardItemsFactory rewardItemsFactory,
                             IRoundSummaryCollectItemsHandler[]       itemsHandlers) :
                         base(parameters, uiFactory, modsSummaryViewFactory, modsSoundPlayerProvider, itemsHandlers)
        {
            _parameters              = parameters;
            _animationsFactory       = animationsFactory;
            _modsSoundPlayerProvider = modsSoundPlayerProvider;
            _soundPlayer             = soundPlayer;
            _rewardItemsFactory      = rewardItemsFactory;
        }

        protected override BingoModifiers Mod => BingoModifiers.LightsOnNormal;
        public override int Order => 8;

        protected override async Task ShowRewardsAsync(IReadOnlyCollection<RewardModel> rewards)
        {
            var summaryRewards = _parameters.SummaryRewards;

            foreach (var reward in summaryRewards)
            {
                // The counter update is started with the total count on every iteration. For three
                // summary rewards, each of the three passes calls UpdateCounterAsync(3).
                var accuredRewards = new List<Task>
                {
                    UpdateCounterAsync(summaryRewards.Count)
                };

                switch (reward.Type)
                {
                    case RewardType.TimeChargedBy15Sec:
                    case RewardType.Prizepool:
                        accuredRewards.Add(PlayFlyCollectionAnimationAsync(reward));
                        break;
                    case RewardType.TimefreezePowerup:
                        accuredRewards.Add(PlayFlyPowerupAnimationAsync(reward));
                        break;
                    default:
                    {
                        var action = _animationsFactory.CreateAccuredFlyRewardAnimation(reward, View, RoundSummaryContext, true);
                        accuredRewards.Add(ActionUtils.StartActionAsync(action, FramePulse, CancellationToken));
                        break;
                    }
                }

                // Waiting on both tasks before the next iteration makes rewards play strictly one
                // after another. An empty SummaryRewards list plays nothing and returns at once.
                await Task.WhenAll(accuredRewards);

                // Cancellation is checked only after the current reward's counter and animation
                // have both finished.
                if (CancellationToken.IsCancellationRequested)
                {
                    return;
                }
            }
        }

        protected override Task ShowModViewAsync()
        {
            // The sound is started without being awaited, just before the two views are shown in
            // parallel.
            _modsSoundPlayerProvider.Provide(Mod).PlaySound("sound_summary", false, false, false);
            return Task.WhenAll(StateView.ShowAsync(), ModView.PlayAsync());
        }

        private async Task PlayFlyCollectionAnimationAsync(RewardModel reward)
        {
            // The fly view is created at the size of the "collection_ph" placeholder so it matches
            // the slot it lands in.
            var targetViewSize = ModView.Content["collection_ph"].BoundingRect.Size();
            // Validation ties the collection item to the current city's id and to this state's
            // name.
            var validationParameters = new BB.Features.CollectionItems.CollectionItemValidationParameters(
                RoundSummaryContext.CityInfo.Id,
                nameof(LightsOnState));

            var infoModel = new CollectionFlyRewardParameters(
                    reward.ItemId,
                    targetViewSize,
                    validationParameters,
                    RoundSummaryContext.CityInfo.CollectionType)
                .WithFrame();

            // If no view can be made, this reward shows no fly animation, though its counter task
            // in ShowRewardsAsync still runs.
            if (!_rewardItemsFactory.TryCreateCollectionRewardView(infoModel, out var flyView))
            {
                return;
            }

            // The using block disposes the fly view once the animation ends or throws.
            using (flyView)
            {
                var action = _animationsFactory.CreateAccruedCollectionFlyAnimation(
                    reward,
                    flyView,
                    targetViewSize,
                    View,
                    RoundSummaryContext,
                    playSound: true);

                await ActionUtils.StartActionAsync(action, FramePulse, CancellationToken);
            }
        }

        private Task PlayFlyPowerupAnimationAsync(RewardModel reward)
        {
            // The one announce object is reused for every powerup, so its position is reset to the
            // reward type's start point each time.
            var animObject = View.AnnounceRewardAnimationObject;
            animObject.TransformModel.Position = View.GetFlyRewardStartPoint(reward.Type);
            var animPlaceholder = (ContainerNode)animObject["item_ph"];
            var rewardFlyView = _rewardItemsFactory.CreateCurrencyRewardView(reward.Type, -1);
            var startPosition = View.GetFlyRewardStartPoint(reward.Type);
            var winViewComponent = View.GetComponent(reward.Type);
            var endPosition = winViewComponent.RewardPosition;
            var accuredRewardParams = RoundSummaryAnimationsUtils.GetAccrueRewardsFlyParams(startPosition, endPosition, View, reward.Type, true);

            // Order matters here. The object is reset, the fly view is added to "item_ph" and
            // "show" plays. The view is then detached from the placeholder before
            // WinBlinkFlyAction moves it to the win component's position. It is disposed only
            // after that fly, followed by the accrued reward animation, a return to "default" and
            // a closing 120 empty interval.
            var action = new Sequence(
                StateUtils.ChangeStateAndWait(animObject, DefaultState),
                new FuncIntervalAction(() => animPlaceholder.AddWithScaling(rewardFlyView), true),
                StateUtils.ChangeStateAndWait(animObject, ShowState),
                new FuncIntervalAction(() => animPlaceholder.RemoveChild(rewardFlyView), true),
                new WinBlinkFlyAction(rewardFlyView, winViewComponent, View, _soundPlayer, accuredRewardParams),
                new FuncIntervalAction(() => rewardFlyView.Dispose(), true),
                _animationsFactory.CreateAccuredRewardAnimation(reward, View, RoundSummaryContext),
                new FuncIntervalAction(() => StateUtils.ToState(animObject, DefaultState), true),
                new Monosyne.Actions.Interval.EmptyIntervalAction(120)
            );

            // This sequence runs on the view content's frame pulse and is started without the
            // state's CancellationToken.
            return ActionUtils.StartActionAsync(action, View.Content.GetFramePulse());
        }
    }
}
