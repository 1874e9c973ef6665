namespace BB.Bingo.RoomModules.RoundStatus.Common.Models
{
    /// <summary>
    /// One queued win of another player: its rank, and whether its freeze animation also raises the
    /// big-win indicator (set when the win was on one of the player's cards).
    /// </summary>
    internal class RoundStatusAnimationModel
    {
        public readonly int Rank;
        public bool UpdateBigWinIndicator;

        public RoundStatusAnimationModel(int rank)
        {
            Rank = rank;
        }
    }
}
