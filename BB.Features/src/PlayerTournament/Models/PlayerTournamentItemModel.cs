/*
 * An immutable pair of a tournament item type and the points that go with it.
 */
using BB.Features.PlayerTournament.Communication.Model;

namespace BB.Features.PlayerTournament.Models
{
    public class PlayerTournamentItemModel
    {
        public readonly PlayerTournamentItemType ItemType;
        public readonly int Points;

        public PlayerTournamentItemModel(PlayerTournamentItemType itemType, int points)
        {
            ItemType = itemType;
            Points = points;
        }
    }
}
