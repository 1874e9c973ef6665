using BB.Features.PlayerTournament.Communication.Model;

namespace BB.Bingo.RoomModules.PlayerTournament.RoundSummary
{
    /// <summary>
    /// One item row of the tournament round summary: the item type and how many were won.
    /// </summary>
    internal class PlayerTournamentProgressItemModel
    {
        public readonly PlayerTournamentItemType Type;
        public readonly long Amount;

        public PlayerTournamentProgressItemModel(PlayerTournamentItemType type, long amount)
        {
            Type = type;
            Amount = amount;
        }
    }
}
