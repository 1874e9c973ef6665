/*
 * Animates a currency-type reward flying on the round summary screen. The typed movement params
 * are passed to the base as plain MovementParams, and the first param's InitialScale is applied in
 * Begin. Once elapsed time passes AnnonceRotateRewardTimeMs, the reward view is switched by reward
 * type. Each movement is padded with a show delay.
 */
using System.Linq;
using BB.Bingo.Common.Actions;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Features.Models.Rewards;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions
{
    internal class AnnounceCurrencyFlyActionParams : MovementParams
    {
        /// <summary>
        /// Scale the fly object starts from when this entry comes first in the array.
        /// </summary>
        internal Vector2D InitialScale;
    }
    internal class AnnounceCurrencyFlyAction : RewardFlyActionBase
    {
        private readonly RewardType _rewardType;

        private bool _isRotateStarted;
        private readonly IFlyRewardView _rewardView;
        private readonly AnnounceCurrencyFlyActionParams[] _movementParams;

        public AnnounceCurrencyFlyAction(RewardType rewardType, IFlyRewardView rewardView, IRoundSummaryView view, IBingoRoomSoundsPlayer soundPlayer, params AnnounceCurrencyFlyActionParams[] movementParams) :
            base(view, soundPlayer, movementParams.Select(param => param as MovementParams).ToArray(movementParams.Length))
        {
            _rewardType = rewardType;
            _rewardView = rewardView;
            _movementParams = movementParams;
            FlyObject = _rewardView.Content;
        }

        protected override ContainerNode FlyObject { get; }

        public override void Begin()
        {
            // An empty params array makes FirstOrDefault return null, so the object starts at zero
            // scale. Otherwise only the first entry's InitialScale is used.
            FlyObject.TransformModel.Scale = _movementParams.FirstOrDefault()?.InitialScale ?? Vector2D.Zero;
            base.Begin();
        }

        protected override bool Update(float elapsedTime, float lastUpdatetime)
        {
            // Fires once, on the first update past the threshold; the flag stops it from
            // repeating.
            if (elapsedTime > RoundSummaryConstants.AnnonceRotateRewardTimeMs && !_isRotateStarted)
            {
                _rewardView.RotateStateByRewardId(_rewardType);
                _isRotateStarted = true;
            }
            return base.Update(elapsedTime, lastUpdatetime);
        }

        protected override AbstractIntervalAction CreateMoveAction(MovementParams moveParams)
        {
            var moveAction = base.CreateMoveAction(moveParams);
            var wait = new EmptyIntervalAction(RoundSummaryConstants.AnnounceRewardShowDelayMs);
            return new SequenceInterval(moveAction, wait);
        }
    }
}
