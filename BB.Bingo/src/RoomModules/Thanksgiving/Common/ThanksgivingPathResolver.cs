/*
 * Turns the event's skin name into asset paths. Six bundle ids are built under the feature_mods
 * folder and cached on first read. Each Resolve method appends a fixed asset file name to one of
 * those ids. The sound-scene and optional-bundle methods check IsActive before they read any id,
 * but the plain Resolve methods do not check it.
 */
using BB.Bingo.Room.Common.Mods.PathResolvers;
namespace BB.Bingo.RoomModules.Thanksgiving.Common
{
  using System.Collections.Generic;
  using Room.Common;
  using Room.Common.AssetsLoader;
  using Room.Common.Mods;
  using Room.Common.Mods.PathResolvers;

  /// <summary>
  /// Builds the asset paths for the event's bundles, all rooted at the skin name.
  /// </summary>
  internal class ThanksgivingPathResolver : IThanksgivingPathResolver, IModSoundPathResolver
  {
    /// <summary>
    /// This provider is the only source of both SkinName and IsActive, and it is shared with
    /// whatever fills it through Collect.
    /// </summary>
    private readonly IThanksgivingInfoProvider _thanksgivingInfoProvider;
    /// <summary>
    /// Each of these fields stays null until its property is first read, and then keeps that id for
    /// the life of the instance.
    /// </summary>
    private string _mainBundleId;
    private string _configBundleId;
    private string _miniGameBundleId;
    private string _preRoundBundleId;
    private string _summaryBundleId;
    private string _miniGameExtraBundleId;

    public ThanksgivingPathResolver(
      IThanksgivingInfoProvider thanksgivingInfoProvider)
    {
      _thanksgivingInfoProvider = thanksgivingInfoProvider;
    }

    /// <summary>
    /// The id is cached on first use. If SkinName changes afterwards, or is read before InfoModel
    /// exists, the stale id stays.
    /// </summary>
    private string MainBundleId =>
      _mainBundleId ?? (_mainBundleId = $"dynamic/features/bingo_modules/feature_mods/{_thanksgivingInfoProvider.SkinName}");

    /// <summary>
    /// The secondary bundles sit under a "&lt;skin&gt;_external" folder, so a skin named "harvest"
    /// would give ".../feature_mods/harvest_external/config".
    /// </summary>
    private string ConfigBundleId =>
      _configBundleId ?? (_configBundleId =
        $"dynamic/features/bingo_modules/feature_mods/{_thanksgivingInfoProvider.SkinName}_external/config");

    private string MiniGameBundleId =>
      _miniGameBundleId ?? (_miniGameBundleId =
        $"dynamic/features/bingo_modules/feature_mods/{_thanksgivingInfoProvider.SkinName}_external/minigame");

    private string PreRoundBundleId =>
      _preRoundBundleId ?? (_preRoundBundleId =
        $"dynamic/features/bingo_modules/feature_mods/{_thanksgivingInfoProvider.SkinName}_external/pre_round_elements");

    private string SummaryBundleId =>
      _summaryBundleId ?? (_summaryBundleId =
        $"dynamic/features/bingo_modules/feature_mods/{_thanksgivingInfoProvider.SkinName}_external/summary");

    private string MiniGameExtraBundleId =>
      _miniGameExtraBundleId ?? (_miniGameExtraBundleId =
        $"dynamic/features/bingo_modules/feature_mods/{_thanksgivingInfoProvider.SkinName}_external/minigame_extra");

    /// <summary>
    /// With the example skin above, this returns ".../harvest_external/config/config.json".
    /// </summary>
    public string ResolveConfigPath() => $"{ConfigBundleId}/config.json";

    public string ResolveMiniGameViewPath() => $"{MiniGameBundleId}/minigame.object";

    public string ResolveMiniGameContentViewPath() => $"{MiniGameBundleId}/minigame_content.object";

    /// <summary>
    /// The wheel and boost corn views come from the minigame_extra bundle, not from the main
    /// mini-game bundle.
    /// </summary>
    public string ResolveMiniGameWheelFlyingCornsViewPath() => $"{MiniGameExtraBundleId}/corns_wheel.object";

    public string ResolveMiniGameBoostFlyingCornsViewPath() => $"{MiniGameExtraBundleId}/corns_boost.object";

    public string ResolveMiniGameMilestoneViewPath() => $"{MiniGameBundleId}/milestone.object";

    /// <summary>
    /// The pre-round milestone and follower views are loaded from the mini-game bundle, not the
    /// pre-round bundle, and differ only by the "_bcs" name suffix.
    /// </summary>
    public string ResolvePreRoundMilestoneViewPath() => $"{MiniGameBundleId}/milestone_bcs.object";

    public string ResolveMidgetMilestoneViewPath() => $"{MiniGameBundleId}/milestone_progress.object";

    public string ResolveMiniGameCharacterFollowerViewPath() => $"{MiniGameBundleId}/small_item.object";

    public string ResolvePreRoundCharacterFollowerViewPath() => $"{MiniGameBundleId}/small_item_bcs.object";

    public string ResolveMiniGameSmallExplosionPath() => $"{MiniGameBundleId}/explosion_small.object";

    public string ResolveMiniGameBigExplosionPath() => $"{MiniGameBundleId}/explosion_big.object";

    /// <summary>
    /// The '#' and '@' markers are part of the asset name and are passed through unchanged.
    /// </summary>
    public string ResolvePreRoundModesWidgetViewPath() => $"{PreRoundBundleId}/pre_round_widget#@.object";

    public string ResolvePreRoundProgressWidgetViewPath() => $"{PreRoundBundleId}/progress_bar#.object";

    public string ResolvePreRoundWidgetMaximizedPopupViewPath() => $"{PreRoundBundleId}/pre_round_widget_maximized_popup#.object";

    /// <summary>
    /// The maximized popup's shell comes from the pre-round bundle, but its content comes from the
    /// mini-game bundle.
    /// </summary>
    public string ResolvePreRoundWidgetMaximizedContentViewPath() => $"{MiniGameBundleId}/bcs_content.object";

    public string ResolvePreRoundProgressWidgetMilestoneViewPath() => $"{PreRoundBundleId}/milestone_progress.object";

    /// <summary>
    /// The round-bar views come from the main bundle, which has no "_external" suffix.
    /// </summary>
    public string ResolveRoundFeatureBarViewPath() => $"{MainBundleId}/round_progress#.object";

    /// <summary>
    /// modeIndex is inserted as is, so mode 2 gives ".../item_fly_2#.object".
    /// </summary>
    public string ResolveBingoAnimationFlyItemViewPath(int modeIndex) => $"{MainBundleId}/item_fly_{modeIndex}#.object";

    /// <summary>
    /// No range check is made, so any int, including a negative one, is inserted: mode 0 gives
    /// ".../win_animation_0#.object".
    /// </summary>
    public string ResolveBingoAnimationViewPath(int modeIndex)  => $"{MainBundleId}/win_animation_{modeIndex}#.object";

    /// <summary>
    /// Unlike the fly and win paths, this name has no underscore before the index, so mode 3 gives
    /// ".../mode3#.object".
    /// </summary>
    public string ResolveRoundFeatureBarContentViewPath(int modeIndex) => $"{MainBundleId}/mode{modeIndex}#.object";

    public string ResolveSummaryProgressViewPath() => $"{SummaryBundleId}/rewards_summary.object";

    public string ResolveSummaryRewardBoxViewPath() => $"{SummaryBundleId}/reward.object";

    public string ResolveSummaryGrandRewardsViewPath() => $"{SummaryBundleId}/grand_rewards_summary.object";

    public string ResolveSummaryRowRewardViewPath() => $"{SummaryBundleId}/reward_row.object";

    public string ResolveSummaryRowAdditionalRewardViewPath() => $"{SummaryBundleId}/chest_row.object";

    /// <summary>
    /// The indicator type is inserted as a number, so type 1 gives ".../indicator_1.object".
    /// </summary>
    public string ResolveWheelSectorIndicatorViewPath(int indicatorType) => $"{MiniGameBundleId}/indicator_{indicatorType}.object";

    public string ResolvePreRoundBffOverEvmViewPath() => $"{PreRoundBundleId}/bff_over_evm#.object";

    public string ResolvePreRoundMaximizedPopupEvmViewPath() => $"{PreRoundBundleId}/pre_round_maximized_popup_evm#.object";

    /// <summary>
    /// Gives the sound scenes in priority order, mini-game before summary, and only for the
    /// Thanksgiving modifier while the event is active. Otherwise paths is null.
    /// </summary>
    public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
    {
      // Both conditions must hold. Checking IsActive means SkinName is read only once InfoModel
      // exists, because the ids below are built lazily from it.
      if (mod == BingoModifiers.Thanksgiving && _thanksgivingInfoProvider.IsActive)
      {
        paths = new[]
        {
          $"{MiniGameBundleId}/sounds.object",
          $"{SummaryBundleId}/sounds.object"
        };
        return true;
      }

      // An out parameter must be assigned on every path, so the failing branch sets it to null.
      paths = null;
      return false;
    }

    /// <summary>
    /// Yields nothing while the event is inactive. The iterator is lazy, so IsActive is read when
    /// enumeration starts, not when this is called.
    /// </summary>
    public IEnumerable<string> GetOptionalBundleIds()
    {
      // When the event is active, this yields all six ids in order: main, config, pre-round,
      // mini-game, summary, then mini-game extra.
      if (_thanksgivingInfoProvider.IsActive)
      {
        yield return MainBundleId;
        yield return ConfigBundleId;
        yield return PreRoundBundleId;
        yield return MiniGameBundleId;
        yield return SummaryBundleId;
        yield return MiniGameExtraBundleId;
      }
    }
  }
}
