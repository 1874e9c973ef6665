/*
 * Builds asset paths for one Blast theme by formatting the theme segment into fixed folder
 * patterns under dynamic/features/blast/themes. Most view paths come from the format constants,
 * where {0} is the theme and {1} is the file name; those patterns add the .object extension
 * themselves. Config and bundle paths are built by concatenating strings instead. The resources
 * loader and the view factories call these methods, so a changed path changes what gets downloaded
 * and loaded.
 */
namespace BB.Features.Blast.Common.Factories
{
  internal class BlastPathResolver : IBlastPathResolver
  {
    private const string BlastFeaturedDockIconPathFormat =
      "dynamic/features/blast/themes/{0}/fd_icon/{1}.object";

    private const string BlastFeaturedDockIconFaceliftPathFormat =
      "dynamic/features/blast/themes/{0}/fd_icon_facelift/{1}.object";

    private const string BlastMinigamePathFormat =
      "dynamic/features/blast/themes/{0}/minigame/{1}.object";

    private const string BlastItemPathFormat =
      "dynamic/features/blast/themes/{0}/item/{1}.object";

    private const string BlastTutorialPathFormat =
      "dynamic/features/blast/themes/{0}/tutorial/{1}.object";

    /// <summary>
    /// Unlike the other patterns, this one adds no .object suffix, so callers pass the full file
    /// name. For example, theme "t" with "map.object" gives
    /// dynamic/features/blast/themes/t/map/map.object.
    /// </summary>
    private const string BlastProgressPassPathFormat =
      "dynamic/features/blast/themes/{0}/map/{1}";

    public string ResolveRulesPageViewPath(string themeName) =>
      string.Format("dynamic/features/blast/themes/{0}/rules_page/scene.object", themeName);

    /// <summary>
    /// The tutorial folder also serves as the download bundle id, and the resources loader preloads
    /// exactly this string.
    /// </summary>
    public string ResolveTutorialBundleId(string themeName) =>
      string.Format("dynamic/features/blast/themes/{0}/tutorial", themeName);

    /// <summary>
    /// Built from the bundle id so the config stays inside the downloaded tutorial folder: theme
    /// "t" gives dynamic/features/blast/themes/t/tutorial/config.json.
    /// </summary>
    public string ResolveTutorialConfigPath(string themeName) =>
      ResolveTutorialBundleId(themeName) + "/config.json";

    public string ResolveMinigameConfigPath(string themeName) =>
      string.Format("dynamic/features/blast/themes/{0}/minigame", themeName) + "/config.json";

    public string ResolveBoardsConfigPath(string themeName) =>
      string.Format("dynamic/features/blast/themes/{0}/minigame", themeName) + "/boards_config.json";

    public string GetProgressPassPopupViewPath(string themeName) =>
      string.Format(BlastProgressPassPathFormat, themeName, "map.object");

    public string GetMilestonePath(string themeName) =>
      string.Format(BlastProgressPassPathFormat, themeName, "progression_element.object");

    public string ResolveFeaturedDockIconViewPath(string themeName) =>
      string.Format(BlastFeaturedDockIconPathFormat, themeName, "scene");

    public string ResolveFeaturedDockIconFaceliftViewPath(string themeName) =>
      string.Format(BlastFeaturedDockIconFaceliftPathFormat, themeName, "scene");

    public string ResolveMinigameViewPath(string themeName) =>
      string.Format(BlastMinigamePathFormat, themeName, "main");

    public string ResolveRewardWinViewPath(string themeName) =>
      string.Format(BlastMinigamePathFormat, themeName, "reward_win");

    public string ResolveItemViewPath(string themeName) =>
      string.Format(BlastItemPathFormat, themeName, "single");

    /// <summary>
    /// The board id goes into the file name: theme "t" with board 3 gives
    /// dynamic/features/blast/themes/t/item/artifact_3.object.
    /// </summary>
    public string ResolveBlastItemViewPath(string themeName, int boardId) =>
      string.Format(BlastItemPathFormat, themeName, $"artifact_{boardId}");

    public string ResolveExtraPickItemViewPath(string themeName) =>
      string.Format(BlastItemPathFormat, themeName, "extra_pick");

    public string ResolveDaubItemViewPath(string themeName) =>
      string.Format(BlastItemPathFormat, themeName, "daub_points");

    /// <summary>
    /// Takes a numeric theme id, and string.Format writes its decimal text into the theme segment.
    /// The result is the same path as passing that number's text as a theme name.
    /// </summary>
    public string ResolveContinuePlayViewPath(int themeId) =>
      string.Format(BlastMinigamePathFormat, themeId, "continue_play");

    public string ResolveNotEligibleViewPath(int themeId) =>
      string.Format(BlastMinigamePathFormat, themeId, "not_eligible");

    public string ResolveRoundWinViewPath(string themeName) =>
      string.Format(BlastMinigamePathFormat, themeName, "round_win");

    public string ResolveLevelWinViewPath(string themeName) =>
      string.Format(BlastMinigamePathFormat, themeName, "level_win");

    public string ResolveTutorialViewPath(string themeName) =>
      string.Format(BlastTutorialPathFormat, themeName, "scene");

    public string ResolveRewardFlyContainerViewPath(string themeName) =>
      string.Format(BlastItemPathFormat, themeName, "fly_item");

    public string ResolveRewardContainerViewPath(string themeName) =>
      string.Format(BlastItemPathFormat, themeName, "item");
  }
}
