using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;

namespace BB.Bingo.RoomModules.Doors.RoundSummary
{
    /// <summary>
    /// One fill of the doors bar in the round summary: from StartValue to EndValue of MaxValue,
    /// at the summary position Order (DoorsStatesFactory gives 16 for the round's fill and 18 for
    /// the restart after a filled bar). Carries no rewards.
    /// </summary>
    public class DoorsProgressStateParameters : RoundSummaryStateParameters
    {
        public readonly int StartValue;
        public readonly int EndValue;
        public readonly int MaxValue;
        public readonly int Order;

        public DoorsProgressStateParameters(int startValue, int endValue, int maxValue, int order)
            : base(System.Array.Empty<Features.Models.Rewards.RewardModel>())
        {
            StartValue = startValue;
            EndValue = endValue;
            MaxValue = maxValue;
            Order = order;
        }

        public bool IsFilled => EndValue >= MaxValue;
    }
}
