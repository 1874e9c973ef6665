using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Common.Managers;
using BB.Bingo.RoomModules.GemsCards.Common.Models;
using BB.Utils;

namespace BB.Bingo.RoomModules.GemsCards.MiniGame
{
    /// <summary>
    /// Gems manual scratch algorithm:
    /// We have to match displaying rewards with card outcomes
    /// Algorithm is following:
    /// 1)a. On each scratch we process items of one outcome.
    /// A new item from same outcome will be matched if type label matches entity type tag
    /// 1)b. In case we’re unable to match with current card reward, we will try to match pending ones
    /// 2) We continue until have no pending items to win or till all card tiles of interest will be revealed
    /// </summary>
    public class GemsTilesWinningService : IGemsTilesWinningService
    {
        /// <summary>
        /// Revealed tiles not yet assigned to an outcome, keyed by tile index; a tile leaves only
        /// when an outcome consumes it.
        /// </summary>
        private readonly Dictionary<int, MinigameCardEntityModel> _pendingItems = new Dictionary<int, MinigameCardEntityModel>();

        public bool TryProcessScratch(int selectionIndex, MinigamePurchaseCardResultModel purchaseModel,
            out MinigameSummaryItemModel model,
            out IReadOnlyList<int> matchedTiles)
        {
            // Throws if the same tile index is scratched twice, since Add rejects duplicate keys.
            _pendingItems.Add(selectionIndex, purchaseModel.CardTiles[selectionIndex]);
            // Outcomes are tried in list order and the first one that fully matches wins; later
            // ones wait for more scratches.
            foreach (var minigameSummaryModel in purchaseModel.Outcome)
            {
                if (TryMatchOutcome(minigameSummaryModel, out matchedTiles))
                {
                    model = minigameSummaryModel;
                    return true;
                }
            }

            model = null;
            matchedTiles = null;
            return false;
        }

        /// <summary>
        /// All-or-nothing: each entity must claim a distinct pending tile with the same type tag,
        /// or the tiles already claimed go back to the pending set. An outcome with no entities
        /// matches at once with an empty list.
        /// </summary>
        private bool TryMatchOutcome(MinigameSummaryItemModel outcomeItem, out IReadOnlyList<int> matchedTiles)
        {
            var matchedItems = new Dictionary<int, MinigameCardEntityModel>();
            foreach (var entity in outcomeItem.Entities)
            {
                // Takes the first pending tile with a matching tag; a default pair has a null
                // Value, which signals no match.
                var pendingItem = _pendingItems
                    .FirstOrDefault(f => string.Equals(f.Value.TypeTag, entity.TypeTag, StringComparison.Ordinal));
                if (pendingItem.Value != null)
                {
                    matchedItems.Add(pendingItem.Key, pendingItem.Value);
                    _pendingItems.Remove(pendingItem.Key);
                    continue;
                }
                
                /* We rollback all changes with full array removal, 
                 * to make sure no pending item left and also no already match item removed */
                matchedItems.ForEach(a => _pendingItems.Add(a.Key, a.Value));
                matchedTiles = null;
                return false;
            }

            // Tile indexes are returned in ascending order, e.g. tiles 5, 2 and 7 give [2, 5, 7].
            matchedTiles = matchedItems.Select(s => s.Key).OrderBy(s => s).ToArray(matchedItems.Count);
            return true;
        }
    }
}
