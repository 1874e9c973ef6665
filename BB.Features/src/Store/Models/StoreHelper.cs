/*
 * Shared store helpers. They hold the tabs a store response is expected to contain, build a
 * per-tab context map, and supply the tile animation flow used when a tile line sends no showing
 * strategies.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BB.Features.UiActions;
using BB.Features.UiActions.Models;

namespace BB.Features.Store.Models
{
    internal static class StoreHelper
    {
        /// <summary>
        /// StoreModelConverter reports error 100703 once for each of these tabs that is missing
        /// from the response.
        /// </summary>
        public static readonly StoreTab[] SupportableStoreTabs =
        {
            StoreTab.Credits,
            StoreTab.Coins,
            StoreTab.PowerUps,
            StoreTab.Boosts,
        };

        /// <summary>
        /// Keys the map by tab type using Dictionary.Add, so two tab models of the same type throw
        /// ArgumentException. Invalid tab models add a null context.
        /// </summary>
        public static Dictionary<StoreTab, ReadOnlyDictionary<string, string>> GetStoreContext(
            IEnumerable<StoreTabModel> storeTabModels)
        {
            var result = new Dictionary<StoreTab, ReadOnlyDictionary<string, string>>();
            foreach (var tabModel in storeTabModels)
            {
                result.Add(tabModel.Type, tabModel.Context);
            }

            return result;
        }

        /// <summary>
        /// Initial and Switching each get their own, separately built but identical, sequence.
        /// </summary>
        public static ShowingStrategiesModel DefaultTilesShowingStrategiesModel()
        {
            return new ShowingStrategiesModel(
                DefaultInitialTilesShowingStrategy(),
                DefaultInitialTilesShowingStrategy());
        }

        /// <summary>
        /// A sequence that plays the most-popular badge animation and then the idle animations.
        /// Each step calls a function by name with a null second argument.
        /// </summary>
        private static UiActionModel DefaultInitialTilesShowingStrategy()
        {
            var innerActions = new[]
            {
                new UiActionModel(UiActionType.FuncInterval, "PlayMostPopularBadgeAnimation",
                    new FuncIntervalUiActionDataModel("PlayMostPopularBadgeAnimation", null)),
                new UiActionModel(UiActionType.FuncInterval, "PlayIdleAnimations",
                    new FuncIntervalUiActionDataModel("PlayIdleAnimations", null))
            };

            return new UiActionModel(UiActionType.SequenceInterval, "DefaultTilesAnimationFlow", 
                new SequenceIntervalUiActionDataModel(innerActions));
        }
    }
}
