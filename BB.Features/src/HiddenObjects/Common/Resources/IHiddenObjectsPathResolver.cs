/*
 * Maps hidden-objects ids to asset path strings, one path per member. Most members take a theme
 * id. The level config, postcard and level paths take a level theme id instead. The slot item and
 * slot silhouette paths also need an item id, and the narrative config path also needs a config
 * id. Callers that load configs or build views get each location from here.
 */
namespace BB.Features.HiddenObjects.Common.Resources
{
    internal interface IHiddenObjectsPathResolver
    {
        string ResolveSagaConfigPath(int themeId);
        string ResolveLevelConfigPath(int levelThemeId);
        string ResolveSagaPath(int themeId);
        string ResolveRefundPath(int themeId);
        string ResolveRulesPath(int themeId);
        string ResolveCardTemplatePath(int themeId);
        string ResolvePostcardPath(int levelThemeId);
        string ResolveSagaCompletePath(int themeId);
        string ResolveSagaEasterEggPath(int themeId);
        string ResolveBetterWithSoundsPath(int themeId);
        string ResolveLevelControlPath(int themeId);
        string ResolveLevelPenaltyLabelPath(int themeId);
        string ResolveInstantRewardContainerPath(int themeId);
        string ResolveLevelPath(int levelThemeId);
        /// <summary>
        /// Takes the same pair of level theme id and item id as ResolveSlotItemPath, so one item
        /// has a path for each.
        /// </summary>
        string ResolveSlotItemPath(int levelThemeId, int itemId);
        string ResolveSlotSilhouettePath(int levelThemeId, int itemId);
        string ResolveLevelCompletePath(int themeId);
        string ResolveTutorialPath(int themeId);
        string ResolveNarrativeViewPath(int themeId);
        string ResolveNarrativeConfigPath(int themeId, int configId);
        string ResolveFeaturedDockIconViewPath(int themeId);
        string ResolveFeaturedDockIconFaceliftViewPath(int themeId);
        string ResolveSymbolsViewPath(int themeId);
        string ResolveHintsViewPath(int themeId);
    }
}
