/*
 * Parameters for the PvP progress summary state. They pass an empty reward list to the base, and
 * the shared Default instance is what the states factory uses.
 */
namespace BB.Bingo.RoomModules.Pvp.Common.RoundSummary
{
    using System;
    using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
    using Features.Models.Rewards;

    internal class PvpProgressStateParameters : RoundSummaryStateParameters
    {
        public static readonly PvpProgressStateParameters Default = new PvpProgressStateParameters();

        public PvpProgressStateParameters() : base(Array.Empty<RewardModel>())
        {
            
        }
    }
}
