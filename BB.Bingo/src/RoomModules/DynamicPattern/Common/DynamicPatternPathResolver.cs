/*
 * Builds the asset paths for the dynamic-pattern module. Every path lies under one bundle folder
 * named after the skin. The sound and dauber resolvers, and the optional bundle list, give results
 * only while the info provider is active. The plain Get*Path methods always build a path, so they
 * depend on the provider already being active.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Common.AssetsLoader;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.RoomModules.DynamicPattern.Common.Models;

namespace BB.Bingo.RoomModules.DynamicPattern.Common
{
  internal class DynamicPatternPathResolver : IDynamicPatternPathResolver, IModSoundPathResolver, IModDauberPathResolver
  {
    private readonly IDynamicPatternInfoProvider _infoProvider;
    private string _mainBundleId;
    
    public DynamicPatternPathResolver(IDynamicPatternInfoProvider infoProvider)
    {
      _infoProvider = infoProvider;
    }
    
    /// <summary>
    /// Built on first use and then cached, so a skin name that changes later is not picked up.
    /// Reading it while inactive fails, because SkinName dereferences the null InfoModel.
    /// </summary>
    private string MainBundleId => _mainBundleId ?? (_mainBundleId = $"dynamic/features/bingo_modules/feature_mods/{_infoProvider.SkinName}");
    
    /// <summary>
    /// Answers only for the DynamicPattern modifier, with a single sounds scene.
    /// </summary>
    public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
    {
      if (mod == BingoModifiers.DynamicPattern && _infoProvider.IsActive)
      {
        paths = new[]
        {
          $"{MainBundleId}/sounds.object"
        };
        return true;
      }
    
      paths = null;
      return false;
    }
    
    /// <summary>
    /// Answers only for the FreeSpace modifier. The result comes from whether a path was assigned,
    /// and the path is always non-empty when it is set.
    /// </summary>
    public bool TryResolveModDauberPath(BingoModifiers mod, out string path)
    {
      path = null;
      if (mod == BingoModifiers.FreeSpace && _infoProvider.IsActive)
      {
        path = $"{MainBundleId}/free_daub.object";
      }
      
      return !string.IsNullOrEmpty(path);
    }
    
    /// <summary>
    /// Yields nothing while inactive, so the bundle is not requested.
    /// </summary>
    public IEnumerable<string> GetOptionalBundleIds()
    {
      if (_infoProvider.IsActive)
        yield return MainBundleId;
    }

    public string GetCardViewPath()
      => $"{MainBundleId}/card.object";

    public string GetCharacterViewPath()
      => $"{MainBundleId}/character.object";
    
    public string GetRoundAssetConfigPath()
      => $"{MainBundleId}/config.json";
    
    public string GetStatsPatternsViewPath()
      => $"{MainBundleId}/pattern.object";
    
    public string GetCardProgressBarViewPath()
      => $"{MainBundleId}/extra_zone.object";
    
    public string GetCardProgressBarFlyItemViewPath()
      => $"{MainBundleId}/item_fly.object";
    
    public string GetPreviewCardViewPath()
      => $"{MainBundleId}/small_card.object";
  }
}
