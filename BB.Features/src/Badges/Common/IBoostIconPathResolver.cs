/*
 * Resolves a resource path for each boost icon, one method per boost, and also serves as an
 * ICheckpointAssetsPathProvider.
 */
using BB.Features.Resources.Dynamic;

namespace BB.Features.Badges.Common
{
    public interface IBoostIconPathResolver : ICheckpointAssetsPathProvider
    {
        string ResolveDoubleXpIconPath();

        string ResolveDaubAlertIconPath();

        string ResolveEliteIconPath();

        string ResolveHammerMoreSuperSymbolsIconPath();

        string ResolveThanksgivingBoostIconPath();

        string ResolveWomenSoccerBoostIconPath();

        string ResolveBeeBoostIconPath();

        string ResolveDoubleDiceBoostIconPath();

        string ResolveCardDiscountBoostIconPath();

        string ResolveBalloonsBoostIconPath();
    }
}
