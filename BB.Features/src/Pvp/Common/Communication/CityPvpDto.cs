/*
 * Per-city PvP state in server field names; arena and time-to-finish may be absent, and
 * itemsOnCards is a two-level int-keyed map.
 */
using System.Collections.Generic;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Features.Pvp.Common.Communication
{
    public class CityPvpDto
    {
        public int id;
        public string themeName;

        public int tickets;
        public int? maxAvailableArena;
        public long? timeToFinishSec;

        public Dictionary<int, Dictionary<int, ItemsOnCardsDto>> itemsOnCards;
    }
}
