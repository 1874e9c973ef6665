/*
 * Animates a sticker reward flying on the round summary screen. The fly object starts at zero
 * scale. On each update the action asks the sticker view to start its rotate animation until the
 * view reports that it has loaded. Each movement step is followed by a pause, a hide of the reward
 * and a final fixed wait.
 */
using BB.Bingo.Common.Actions;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions
{
    internal class AnnounceAlbumItemFlyAction : RewardFlyActionBase
    {
        private readonly IFlyStickerView _rewardView;

        private bool _isRotateStarted;

        public AnnounceAlbumItemFlyAction(IFlyStickerView rewardView, IRoundSummaryView view, IBingoRoomSoundsPlayer soundPlayer, MovementParams[] movementParams) : base(view, soundPlayer, movementParams)
        {
            _rewardView = rewardView;
            FlyObject = _rewardView.Content;
        }

        protected override ContainerNode FlyObject { get; }

        public override void Begin()
        {
            FlyObject.TransformModel.Scale = Vector2D.Zero;
            base.Begin();
        }

        protected override bool Update(float elapsedTime, float lastUpdatetime)
        {
            if (!_isRotateStarted)
            {
                // AnimFly returns false while the remote view is still loading, so the flag stays
                // unset and the call repeats on the next update.
                _isRotateStarted = _rewardView.AnimFly();
            }
            return base.Update(elapsedTime, lastUpdatetime);
        }

        protected override AbstractIntervalAction CreateMoveAction(MovementParams moveParams)
        {
            var moveAction = base.CreateMoveAction(moveParams);
            var wait = new EmptyIntervalAction(RoundSummaryConstants.AnnounceAlbumShowDelayMs);
            // Each movement becomes: move, wait AnnounceAlbumShowDelayMs, call HideReward, then
            // wait 500 more in EmptyIntervalAction's units.
            return new SequenceInterval(moveAction, wait, new FuncIntervalAction(_rewardView.HideReward, true), new EmptyIntervalAction(500));
        }
    }
}
