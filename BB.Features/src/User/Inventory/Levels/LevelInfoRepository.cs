/*
 * Resolves level info by delegating to the static level repository, passing the session's current
 * custom level table so that server-supplied levels can override the defaults.
 */
using BB.Features.Communication;
using BB.Features.User.Models;

namespace BB.Features.User.Inventory.Levels
{
	public class LevelInfoRepository : ILevelInfoRepository
	{
		private readonly IStaticLevelInfoRepository _levelInfoRepository;
        private readonly GameSession _gameSession;

        public LevelInfoRepository(IStaticLevelInfoRepository levelInfoRepository, GameSession gameSession)
		{
			_levelInfoRepository = levelInfoRepository;
            _gameSession = gameSession;
		}

		public LevelInfoModel Get(long id)
		{
			return _levelInfoRepository.Get(id, _gameSession.Levels);
		}
	}
}
