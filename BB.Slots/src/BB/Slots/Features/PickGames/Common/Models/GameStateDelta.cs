namespace BB.Slots.Features.PickGames.Common.Models
{
    /// <summary>
    /// State delta created after pick action performed.
    /// </summary>
    internal class GameStateDelta
    {
        public int RoundIndex;      // Idx of the round where action occurred.
        public int PicksDelta;      // Change in picks left.
        /// <summary>
        /// Always copied into the state on update, so a null here clears the current result.
        /// </summary>
        public RoundResult Result;  // New result if game history state is changed.
        public PickMilestone Milestone; // New or updated state if we have an event that must happened either to view or controller.
        /// <summary>
        /// Null when the delta records no new pick.
        /// </summary>
        public PickItemModel Pick;  // New pick which affects this state.
    }
}
