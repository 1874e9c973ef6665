/*
 * Registers one tab configuration for each of six PreGameRackModFlags values, None included, with
 * all three constructor flags set to false, so every mod kind, and the case with no mod, gets the
 * same settings.
 */
using BB.Controllers.MultiTab;
using BB.Bingo.RoomBasis.PreGameRack.Mods.Common;
using JetBrains.Annotations;

namespace BB.Bingo.RoomModules.RoundEvents.EventsBadge
{
    [UsedImplicitly]
    internal class BadgesTabConfigurationsProvider : TabConfigrationsProviderBase<PreGameRackModFlags>
    {
        public BadgesTabConfigurationsProvider()
        {
            AddConfiguration(PreGameRackModFlags.RoomFeatureEvent, new TabConfiguration(false, false, false));
            AddConfiguration(PreGameRackModFlags.FreeRound, new TabConfiguration(false, false, false));
            AddConfiguration(PreGameRackModFlags.Quest, new TabConfiguration(false, false, false));
            AddConfiguration(PreGameRackModFlags.Sale, new TabConfiguration(false, false, false));
            AddConfiguration(PreGameRackModFlags.Boost, new TabConfiguration(false, false, false));
            AddConfiguration(PreGameRackModFlags.None, new TabConfiguration(false, false, false));
        }
    }
}
