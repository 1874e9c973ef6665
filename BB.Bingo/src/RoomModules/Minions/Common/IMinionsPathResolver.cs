/*
 * Declares minions asset path lookups: optional bundle ids, a config path, and parameterless paths
 * for the card, over-card, creature, rewards, daub effect, dauber, notification and preview card
 * views.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Minions.Common
{
    internal interface IMinionsPathResolver
    {
        IReadOnlyCollection<string> GetOptionalBundleIds();
        
        string ResolveConfigPath();

        string ResolveCardViewPath();

        string ResolveOverCardViewPath();
        
        string ResolveCreatureRoundRewardsViewPath();

        string ResolveCreatureViewPath();
        
        string ResolveDaubEffectViewPath();
        
        string ResolveCustomDauberViewPath();

        string ResolveNotificationViewPath();

        string ResolvePreviewCardNotificationViewPath();

        string ResolvePreviewCardViewPath();
    }
}
