/*
 * Bundles the room, round and game state of one bingo session and exposes city data through a city
 * facade. The facade is built once, in the constructor, from the room's city id. The city, level,
 * stars and tiers properties query the facade on every access, so they reflect its current state
 * rather than a value captured at construction.
 */
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Round.Common.Models;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.City.Tiers;
using BB.Features.Communication;
using BB.Features.Models.Collections;
using BB.Features.Stars.Models;
using System;

namespace BB.Bingo.Common.Session
{
    public class BingoSession : IBingoSession
    {
        private readonly ICityFacade _cityFacade;

        public RoundModel Round { get; } = new RoundModel();

        public BingoSession(
            RoomModel room,
            Func<int, ICityFacade> cityFacadeFactory,
            GameSession game)
        {
            Room = room;
            Game = game;
            // The factory is called exactly once, with the room's city id, so this session stays
            // bound to that city.
            _cityFacade = cityFacadeFactory(room.CityId);
        }

        public GameSession Game { get; }

        public CityModel City
        {
            get { return _cityFacade.City; }
        }

        public CityLevelInfo CityLevel
        {
            get { return _cityFacade.TiersInfo.GetCurrentTier().GetCurrentCityLevel(); }
        }

        public Collection CityCollection
        {
            // The game's collections are indexed by the id of the city the facade currently
            // reports.
            get { return Game.Collections[City.Id]; }
        }

        public bool CitySupportsStars
        {
            get { return _cityFacade.SupportsStars; }
        }

        public StarsProgressInfo StarsProgress
        {
            // Cities without stars support return StarsProgressInfo.Unavailable without asking the
            // facade for progress.
            get { return CitySupportsStars ? _cityFacade.GetStarsProgressInfo() : StarsProgressInfo.Unavailable; }
        }

        public ITiersInfo TiersInfo
        {
            get { return _cityFacade.TiersInfo; }
        }

        public RoomModel Room { get; }
    }
}
