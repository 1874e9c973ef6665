using System.Linq;

namespace BB.Slots.Features.PickGames.Common.Models
{
    /// <summary>
    /// A model of pick round, contains all data needed to create a pick round.
    /// </summary>
    internal class PickGameRoundModel
    {
        public int Index;                       // Index of the round.
        public int ItemsCount;                  // Items count that must be shown to user.
        public int PicksLeft;                   // Count of picks that user can make.
        public GameStateModel InitialState;     // Current state of the round, that may return if restore occurred.
        public PickItemModel[] Picks;           // Picks in current round.

        /// <summary>
        /// False for a round with no picks; Picks must be non-null.
        /// </summary>
        public bool IsPlayable => Picks.Any(p => p.IsPlayable);

        /// <summary>
        /// Last pick that has an action type.
        /// </summary>
        public PickItemModel LastPlayablePick => Picks.Last(p => p.IsPlayable);

        /// <summary>
        /// Picks which doesn't have action type,
        /// </summary>
        public PickItemModel[] UnpickedItems => Picks.Where(p => !p.IsPlayable).ToArray();
    }
}
