/*
 * Read-only view of the current bingo session that gathers game, city, collection, level, stars,
 * tier, room and round models behind one interface, so consumers read this state but cannot set
 * it.
 */
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.City.Tiers;
using BB.Features.Communication;
using BB.Features.Models.Collections;
using BB.Features.Stars.Models;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Round.Common.Models;

namespace BB.Bingo.Common.Session
{
    public interface IBingoSession
    {
        GameSession Game { get; }

        CityModel City { get; }

        Collection CityCollection { get; }

        CityLevelInfo CityLevel { get; }

        StarsProgressInfo StarsProgress { get; }

        bool CitySupportsStars { get; }

        ITiersInfo TiersInfo { get; }

        RoomModel Room { get; }

        RoundModel Round { get; }
    }
}
