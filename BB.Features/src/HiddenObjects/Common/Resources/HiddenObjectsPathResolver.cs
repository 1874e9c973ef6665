/*
 * Builds relative resource paths for the hidden objects feature by filling format templates with
 * an id and a file name. Theme-wide content such as the saga, rules, level controls, popups,
 * tutorial, narrative, featured-dock icons and reward item icons lives under themes/{themeId}.
 * Per-level content such as the level scene and config, postcard and slot items lives under
 * levels/{levelThemeId}. Several methods share one template and differ only in the file name, so
 * moving a folder means changing one constant.
 */
namespace BB.Features.HiddenObjects.Common.Resources
{
  internal class HiddenObjectsPathResolver : IHiddenObjectsPathResolver
  {
    private const string SagaPath = "dynamic/features/hidden_objects/themes/{0}/main_saga/{1}";
    private const string RulesPath = "dynamic/features/hidden_objects/themes/{0}/rules_page/{1}";
    private const string LevelControlPath = "dynamic/features/hidden_objects/themes/{0}/main_level/{1}";
    private const string LevelPath = "dynamic/features/hidden_objects/levels/{0}/main/{1}";
    private const string PostcardPath = "dynamic/features/hidden_objects/levels/{0}/postcard/{1}";
    /// <summary>
    /// Takes three arguments: level theme id, item id and file name; e.g. level 4 and item 9 give
    /// dynamic/features/hidden_objects/levels/4/silhouettes/item_9/item.object.
    /// </summary>
    private const string SlotIconPath = "dynamic/features/hidden_objects/levels/{0}/silhouettes/item_{1}/{2}";

    private const string FeaturedDockIconPathFormat = "dynamic/features/hidden_objects/themes/{0}/fd_icon/{1}";

    private const string FeaturedDockIconFaceliftPathFormat = "dynamic/features/hidden_objects/themes/{0}/fd_icon_facelift/{1}";

    private const string ItemIconPathFormat = "dynamic/features/hidden_objects/themes/{0}/item/{1}";

    private const string PopupsPath = "dynamic/features/hidden_objects/themes/{0}/popups/{1}";
    private const string TutorialPath = "dynamic/features/hidden_objects/themes/{0}/tutorial/{1}";
    private const string NarrativePath = "dynamic/features/hidden_objects/themes/{0}/narrative/{1}";

    public string ResolveSagaConfigPath(int themeId)
    {
      // E.g. theme 7 gives dynamic/features/hidden_objects/themes/7/main_saga/config.json; the
      // saga scene and the card template share this folder.
      return string.Format(SagaPath, themeId, "config.json");
    }

    /// <summary>
    /// The level config sits in the same levels/{id}/main folder as the scene from
    /// ResolveLevelPath.
    /// </summary>
    public string ResolveLevelConfigPath(int levelThemeId)
    {
      return string.Format(LevelPath, levelThemeId, "config.json");
    }

    public string ResolveSagaPath(int themeId)
    {
      return string.Format(SagaPath, themeId, "scene.object");
    }

    /// <summary>
    /// Refund, recomplete, easter egg, better sounds and level complete popups all share the popups
    /// folder and differ only by file name.
    /// </summary>
    public string ResolveRefundPath(int themeId)
    {
      return string.Format(PopupsPath, themeId, "refund.object");
    }

    public string ResolveRulesPath(int themeId)
    {
      return string.Format(RulesPath, themeId, "scene.object");
    }

    public string ResolveCardTemplatePath(int themeId)
    {
      return string.Format(SagaPath, themeId, "level_tile.object");
    }

    public string ResolvePostcardPath(int levelThemeId)
    {
      return string.Format(PostcardPath, levelThemeId, "scene.object");
    }

    public string ResolveSagaCompletePath(int themeId)
    {
      return string.Format(PopupsPath, themeId, "recomplete.object");
    }

    public string ResolveSagaEasterEggPath(int themeId)
    {
      return string.Format(PopupsPath, themeId, "easter_egg.object");
    }

    public string ResolveBetterWithSoundsPath(int themeId)
    {
      return string.Format(PopupsPath, themeId, "better_sounds.object");
    }

    public string ResolveLevelControlPath(int themeId)
    {
      return string.Format(LevelControlPath, themeId, "scene.object");
    }

    public string ResolveLevelPath(int levelThemeId)
    {
      return string.Format(LevelPath, levelThemeId, "scene.object");
    }

    public string ResolveSlotItemPath(int levelThemeId, int itemId)
    {
      return string.Format(SlotIconPath, levelThemeId, itemId, "item.object");
    }

    public string ResolveSlotSilhouettePath(int levelThemeId, int itemId)
    {
      return string.Format(SlotIconPath, levelThemeId, itemId, "silhouette.object");
    }

    /// <summary>
    /// Instant reward and penalty objects share the main_level folder with the level control scene.
    /// </summary>
    public string ResolveInstantRewardContainerPath(int themeId)
    {
      return string.Format(LevelControlPath, themeId, "instant_reward.object");
    }

    public string ResolveLevelPenaltyLabelPath(int themeId)
    {
      return string.Format(LevelControlPath, themeId, "penalty.object");
    }

    public string ResolveTutorialPath(int themeId)
    {
      return string.Format(TutorialPath, themeId, "scene.object");
    }

    public string ResolveNarrativeViewPath(int themeId)
    {
      return string.Format(NarrativePath, themeId, "scene.object");
    }

    public string ResolveNarrativeConfigPath(int themeId, int configId)
    {
      // The config id is formatted into the file name first, so theme 3 and config 2 give
      // dynamic/features/hidden_objects/themes/3/narrative/config2.json.
      return string.Format(NarrativePath, themeId, string.Format("config{0}.json", configId));
    }

    public string ResolveFeaturedDockIconViewPath(int themeId)
    {
      return string.Format(FeaturedDockIconPathFormat, themeId, "scene.object");
    }

    /// <summary>
    /// The facelift icon has its own folder but the same scene.object file name as the regular dock
    /// icon.
    /// </summary>
    public string ResolveFeaturedDockIconFaceliftViewPath(int themeId)
    {
      return string.Format(FeaturedDockIconFaceliftPathFormat, themeId, "scene.object");
    }

    public string ResolveLevelCompletePath(int themeId)
    {
      return string.Format(PopupsPath, themeId, "level_complete.object");
    }
    /// <summary>
    /// Symbols and hints icons come from the same item folder and are told apart by file name.
    /// </summary>
    public string ResolveSymbolsViewPath(int themeId)
    {
      return string.Format(ItemIconPathFormat, themeId, "scene.object");
    }

    public string ResolveHintsViewPath(int themeId)
    {
      return string.Format(ItemIconPathFormat, themeId, "hints.object");
    }
  }
}
