/*
 * Config contract for collect popup load statistics, holding a logging flag and an int ingredient
 * loading threshold.
 */
namespace BB.Features.Chef.Infrastructure {
    internal interface IChefCollectPopupLoadStatisticsDynamicConfig {
        bool IsLogEnabled { get; }
        int IngredientLoadingThresholdMs { get; }
    }
}
