/*
 * Reads two settings for ingredient loading statistics from the dynamic config once, when
 * constructed, and exposes them as getter-only values; logging defaults to off and the threshold
 * to 1000 ms.
 */
using BB.Utils;
using DynamicConfig;

namespace BB.Features.Chef.Infrastructure
{
    internal class ChefCollectPopupLoadStatisticsDynamicConfig : IChefCollectPopupLoadStatisticsDynamicConfig
    {
        public ChefCollectPopupLoadStatisticsDynamicConfig(IDynamicConfig dynamicConfig)
        {
            IsLogEnabled = dynamicConfig.GetOrDefault("chef:collect_popup_load_statistics:log_ingredients_loading", false);
            IngredientLoadingThresholdMs = dynamicConfig
                    .GetOrDefault<int>("chef:collect_popup_load_statistics:ingredient_loading_threshold_ms", 1000);
        }

        /// <summary>
        /// These values are fixed for the life of the instance.
        /// </summary>
        public bool IsLogEnabled { get; }
        public int IngredientLoadingThresholdMs { get; }
    }
}
