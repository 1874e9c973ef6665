/*
 * Chooses the resource path for a gems-cards reward view and passes it, with the size, to the
 * injected view factory. A null or empty skin name selects the shared gems library object.
 * Otherwise the mods template is filled in, so skin "ocean" gives
 * "dynamic/features/bingo_modules/feature_mods/ocean_external/reward_icon/scene.object".
 */
using BB.Assets;
using Monosyne;
using System;

namespace BB.Features.GemsCards
{
  public class GemsCardsRewardsViewFactory : IGemsCardsRewardsViewFactory
  {
    private const string ModsPath = "dynamic/features/bingo_modules/feature_mods/{0}_external/{1}";
    private const string AssetName = "reward_icon/scene.object";
    private const string Lib = "external/features/lib/gems.object";
    private readonly Func<string, Size, IGemsCardsRewardsView> _rewardViewFactory;


    public GemsCardsRewardsViewFactory(Func<string, Size, IGemsCardsRewardsView> rewardViewFactory)
    {
      _rewardViewFactory = rewardViewFactory;
    }

    public IContentView Create(string skinName, Size size)
    {
      if (string.IsNullOrEmpty(skinName))
      {
        return _rewardViewFactory(Lib, size);
      }
      return _rewardViewFactory(string.Format(ModsPath, skinName, AssetName), size);
    }
  }
}
