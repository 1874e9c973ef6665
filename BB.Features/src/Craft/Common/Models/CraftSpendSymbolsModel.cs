/*
 * Carries the game data, inventory, progress pass, market and processed rounds for one symbol
 * spend. The last entry of the processed-round array is treated as the current round.
 */
using System.Linq;
using BB.Features.Market.Common.Models;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;

namespace BB.Features.Craft.Common.Models
{
    internal class CraftSpendSymbolsModel
    {
        #region Fields
        
        public readonly CraftGameDataModel GameData;
        public readonly CraftInventoryModel Inventory;
        public readonly ProgressPass ProgressPass;
        public readonly CraftProcessedRoundModel[] ProcessedRounds;
        public readonly MarketModel Market;

        #endregion
        
        #region Constructors
        
        public CraftSpendSymbolsModel
            (
                CraftGameDataModel gameData,
                CraftInventoryModel inventory,
                ProgressPass progressPass,
                CraftProcessedRoundModel[] processedRounds,
                MarketModel market
            )
        {
            GameData = gameData;
            Inventory = inventory;
            ProgressPass = progressPass;
            ProcessedRounds = processedRounds;
            Market = market;
        }
        
        #endregion

        #region Properties

        /// <summary>
        /// Last throws on an empty array, so ProcessedRounds must hold at least one round. The
        /// processed round is returned typed as its CraftRoundModel base.
        /// </summary>
        public CraftRoundModel CurrentRound => ProcessedRounds.Last();

        #endregion
    }
}
