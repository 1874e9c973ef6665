/*
 * Maps a theme name, and for some views a numeric id, to asset paths for the pick-pack views,
 * config and dock icons.
 */
namespace BB.Features.PickPack
{
    internal interface IPickPackPathResolver
    {
        string ResolveRewardFlyAnimViewPath(string themeName);

        string ResolveRarityFlyAnimViewPath(string themeName);

        string ResolveConversionRarityFlyAnimViewPath(string themeName);

        /// <summary>
        /// The sticker icon path depends on the sticker id as well as the theme.
        /// </summary>
        string ResolveStickerIconViewPath(int stickerId, string themeName);

        string ResolveMinigameViewPath(string themeName);

        string ResolveRulesPopupViewPath(string themeName);

        string ResolveStageIndicatorViewPath(string themeName);

        string ResolveJokerCardViewPath(string themeName);

        string ResolveRewardCardViewPath(string themeName);

        /// <summary>
        /// The parameter here is a stage id, unlike the sticker icon method, so sticker views vary
        /// by stage.
        /// </summary>
        string ResolveStickerViewPath(int stageId, string themeName);

        /// <summary>
        /// Each pack id can resolve to its own pack view path.
        /// </summary>
        string ResolvePackViewPath(int packId, string themeName);

        /// <summary>
        /// The revealing variant is also keyed by pack id.
        /// </summary>
        string ResolveRevealingPackViewPath(int packId, string themeName);

        string ResolveTopStageViewPath(string themeName);

        string ResolveMiddleStageViewPath(string themeName);

        string ResolveBottomStageViewPath(string themeName);

        string ResolveStageRewardsViewPath(string themeName);

        string ResolveMinigameConfigPath(string themeName);

        string ResolveStageCompletePopupViewPath(string themeName);

        string ResolveRecompletePopupViewPath(string themeName);

        string ResolvePointsViewPath(string themeName);

        string ResolveNarrativePopupViewPath(string themeName);

        string ResolveAlbumCompletePopupViewPath(string themeName);

        string ResolveFeaturedDockIconPath(string themeName);

        string ResolveFeaturedDockIconFaceliftPath(string themeName);

        /// <summary>
        /// Benefit badge paths are keyed by a template id.
        /// </summary>
        string ResolveBenefitBadgeViewPath(int templateId, string themeName);
    }
}
