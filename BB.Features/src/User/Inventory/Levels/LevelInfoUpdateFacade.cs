/*
 * Replaces the session's custom level table with a dictionary keyed by level id on each
 * check-updates response.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.StaticData.Dto;
using BB.Features.Communication.User.Model;
using BB.Utils;

namespace BB.Features.User.Inventory.Levels
{
    public class LevelInfoUpdateFacade : ILevelInfoUpdateFacade
    {
        private static readonly Dictionary<long, LevelDto> Empty = new Dictionary<long, LevelDto>(0);
        private readonly GameSession _gameSession;

        public LevelInfoUpdateFacade(GameSession gameSession)
        {
            _gameSession = gameSession;
        }

        public void Update(CheckUpdatesResponse checkUpdate)
        {
            // A null or empty list maps to one shared empty dictionary, so lookups never see null;
            // ToDictionary throws if two levels share an id.
            _gameSession.Levels = checkUpdate.levels.IsNullOrEmpty() ? Empty : checkUpdate.levels.ToDictionary(l => l.id, l => l);
        }
    }
}
