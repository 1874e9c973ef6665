/*
 * Bundles what is gathered when a craft game is opened: game data, symbol balances, progress pass,
 * current round, market, the open features and whether to show the tutorial. All fields are
 * readonly and set once by the constructor. The references are stored as given, so the
 * FeaturesOpen array is shared with the caller, not copied.
 */
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Market.Common.Models;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;

namespace BB.Features.Craft.Common.Models
{
    internal class CraftOpenGameModel
    {
        #region Fields
        
        public readonly CraftGameDataModel GameData;
        public readonly CraftInventoryModel Inventory;
        public readonly ProgressPass ProgressPass;
        public readonly CraftRoundModel CurrentRound;
        public readonly MarketModel Market;
        /// <summary>
        /// Stored without copying. A null value and an empty array both pass through unchanged.
        /// </summary>
        public readonly FeatureModel[] FeaturesOpen;
        public readonly bool ShowTutorial;
        
        #endregion
        
        public CraftOpenGameModel
            (
                CraftGameDataModel gameData,
                CraftInventoryModel inventory,
                ProgressPass progressPass,
                CraftRoundModel currentRound,
                MarketModel market,
                FeatureModel[] featuresOpen,
                bool showTutorial
            )
        {
            GameData = gameData;
            Inventory = inventory;
            ProgressPass = progressPass;
            CurrentRound = currentRound;
            Market = market;
            FeaturesOpen = featuresOpen;
            ShowTutorial = showTutorial;
        }
    }
}
