/*
 * Changes the announce step of the round-summary reward animations for Gacha currency rewards,
 * while the base rewards factory builds the other steps. The override builds a currency icon,
 * shrinks it to fit the announce placeholder and then scales it back, fades in the shared Gacha
 * amount view, and flies both together through a wrapper. The icon scale-up, the amount fade-in
 * and the flight run in parallel, and the wrapper is disposed only after all three end.
 */
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.Gacha.RoundSummary.Views;
using BB.Bingo.RoomModules.WheelOfOffers.RoundSummary;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.User.Inventory.Levels;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Gacha.RoundSummary
{
    internal class GachaRoundSummaryAnimationFactory : RoundSummaryRewardsAnimationsFactory, IGachaRoundSummaryAnimationFactory
    {
        /// <summary>
        /// The node whose bounds set the starting size of the announced currency icon.
        /// </summary>
        private readonly AbstractNode _anouncePlaceholder;
        private readonly IGachaRewardAmountView _gachaRewardAmountView;
        private readonly IBingoRoomSoundsPlayer _soundPlayer;
        private readonly IRoundSummaryRewardItemsFactory _rewardItemsFactory;

        public GachaRoundSummaryAnimationFactory(AbstractNode anouncePlaceholder,
            IGachaRewardAmountView gachaRewardAmountView,
            IBingoRoomSoundsPlayer soundPlayer,
            ILevelInfoRepository levelRepository,
            IRoundSummaryRewardItemsFactory rewardItemsFactory,
            IWheelOfOffersProgressAnimator wheelOfOffersProgressAnimator,
            IStarsProgressAnimationFactory starsProgressAnimationFactory,
            IRewardViewFactory rewardViewFactory)
            : base(soundPlayer, levelRepository, rewardItemsFactory, wheelOfOffersProgressAnimator, rewardViewFactory, starsProgressAnimationFactory)
        {
            _anouncePlaceholder = anouncePlaceholder;
            _gachaRewardAmountView = gachaRewardAmountView;
            // The sound player and reward item factory go to the base class and are also kept here
            // for the override.
            _soundPlayer = soundPlayer;
            _rewardItemsFactory = rewardItemsFactory;
        }

        protected override AbstractAction CreateAnounceCurrencyAnimation(RewardModel reward, IRoundSummaryView view)
        {
            var announcePoint = view.GetRewardAnnouncePoint(reward.Type);
            var startPoint = view.GetFlyRewardStartPoint(reward.Type);

            var rewardView = _rewardItemsFactory.CreateCurrencyRewardView(reward.Type, -1);
            // The icon's own scale is saved before it is fitted to the placeholder, so the scale
            // action can animate back to it.
            var rewardsScale = rewardView.Content.TransformModel.Scale;

            // Uniform stretch fits the icon inside the placeholder while keeping its aspect ratio.
            rewardView.Content.Scale(_anouncePlaceholder, StretchMode.Uniform);

            // Returns the icon to its saved scale over 350, the same duration as the amount
            // fade-in.
            var scaleAction = rewardView.Content.GetScaleAction(rewardsScale, 350f);

            // The one injected amount view is reused for every announce, with its amount
            // overwritten each time.
            var amountView = _gachaRewardAmountView;
            amountView.SetAmount(reward.Amount);
            var showAmountAction = GetSettingNodeVisibleAction(amountView.Content, 350f);

            var wrapper = new AnounceFlyRewardViewWrapper(rewardView, amountView);
            var flyParams = RoundSummaryAnimationsUtils.GetAnnounceRewardsFlyParams(announcePoint, startPoint, view, reward.Type);
            // The flight's initial scale is read from the wrapper after the icon has been shrunk,
            // so the flight begins at the placeholder size.
            flyParams.InitialScale = wrapper.Content.TransformModel.Scale;

            var flyAction = new AnnounceCurrencyFlyAction(reward.Type, wrapper, view, _soundPlayer, flyParams);

            // Sequence runs the dispose only after every action in the Parallel has finished.
            var disposeAction = new FuncIntervalAction(() => wrapper.Dispose(), true);
            return new Sequence(new Parallel(flyAction, showAmountAction, scaleAction), disposeAction);
        }

        /// <summary>
        /// Fades a node in by interpolating alpha linearly from 0 to 255 over durationMs; halfway
        /// through, 127.5 is cast to byte 127.
        /// </summary>
        private static AbstractAction GetSettingNodeVisibleAction(AbstractNode node, float durationMs)
        {
            var action = new InterpolateIntervalAction<float>()
                .WithParameters(durationMs, 0, 255, MathHelper.LinearFloatInterpolationDelegate);
            action.ValueChange += f => node.TransformModel.ColorA = (byte)f;
            return action;
        }
    }
}
