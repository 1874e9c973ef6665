/*
 * Picks where the slots map opens. It keeps the last position, remembers the session's last played
 * slots city, and starts at the last section unlocked for the user's level.
 */
using System.Collections.Generic;
using BB.Features.Communication;
using DynamicConfig;

namespace BB.App.Map.Sections
{
    public class SlotsMapInitialPositionProvider : MapInitialPositionProviderBase
    {
        protected override bool IgnoreLastPosition => false;

        public SlotsMapInitialPositionProvider(IDynamicConfig dynamicConfig,
                                               GameSession gameSession) : base(dynamicConfig)
        {
            LastPlayedCityId = gameSession.GameInfo.LastPlayedSlotsCityId;
        }

        protected override int GetInitialSectionIndex(IReadOnlyList<MapSectionData> mapSectionData,
                                                      long userLevel)
        {
            return GetLastLevelUnlockedSectionIndex(mapSectionData, userLevel);
        }
    }
}
