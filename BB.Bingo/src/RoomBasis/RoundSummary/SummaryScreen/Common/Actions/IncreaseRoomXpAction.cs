using BB.Features.City.Models;
using BB.Features.RoundResults.Actions;
using BB.Features.RoundResults.View.Components;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions
{
    /// <summary>
    /// Wraps the room points bar animation so it can run as a step of the summary sequence.
    /// </summary>
    internal class IncreaseRoomXpAction : RoundSummaryViewAction
    {
        private readonly IncreaseRoomPointsAction _animation;
        public IncreaseRoomXpAction(long amount, CityProgressModel progress, IRoundSummaryView view) : base(view)
        {
            var component = View.GetComponent<IRoomPointsViewComponent>();
            _animation = new IncreaseRoomPointsAction(amount, progress, component);
        }

        /// <summary>
        /// The form the summary's rewards factory calls with the room points left in the progress
        /// (a float); the whole points are taken.
        /// </summary>
        public IncreaseRoomXpAction(float amount, CityProgressModel progress, IRoundSummaryView view)
            : this((long)amount, progress, view)
        {
        }

        public override void Begin()
        {
            base.Begin();
            _animation.Begin();
        }

        /// <summary>
        /// Only the time since the last update is passed on; the inner action accumulates progress
        /// itself.
        /// </summary>
        protected override bool Update(float elapsedtime, float lastupdatetime)
        {
            return _animation.Step(lastupdatetime);
        }
    }
}
