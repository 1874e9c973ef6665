/*
 * Flies a VIP XP reward view on the round summary with the base fly action, using the view's
 * content node as the flying object. The view enters its fly state right after the base begins and
 * its win state before the base finishes.
 */
using BB.Assets;
using BB.Bingo.Common.Actions;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.RoomModules.VipXp.RoundSummary.Views;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions
{
    internal class VipXpRewardFlyAction : RewardFlyActionBase
    {
        private readonly IVipXpFlyRewardView _rewardView;

        public VipXpRewardFlyAction(
            IVipXpFlyRewardView rewardView,
            IRoundSummaryView view,
            IBingoRoomSoundsPlayer soundPlayer,
            params MovementParams[] movementParams)
            : base(view, soundPlayer, movementParams)
        {
            _rewardView = rewardView;
            FlyObject = _rewardView.Content;
        }

        protected override ContainerNode FlyObject { get; }

        public override void Begin()
        {
            base.Begin();
            _rewardView.SetFlyState();
        }

        /// <summary>
        /// Being async void, this method is not awaited by its caller; base finishing runs only
        /// after SetWinStateAsync completes.
        /// </summary>
        protected override async void FinishAnimation()
        {
            await _rewardView.SetWinStateAsync();
            base.FinishAnimation();
        }
    }
}
