/*
 * Looks up a milestone's mutable progress data by id in the current game session's info, for
 * MapMilestoneFacade to read when it is built.
 */
using BB.Features.Communication;
using BB.Features.MapMilestones.Models;

namespace BB.Features.MapMilestones
{
	public class MapMilestoneDataProvider : IMapMilestoneDataProvider
	{
		private readonly GameSession _gameSession;

		public MapMilestoneDataProvider(GameSession gameSession)
		{
			_gameSession = gameSession;
		}

		public MapMilestoneData GetData(int milestoneId)
		{
			return _gameSession.GameInfo.MapMilestonesData[milestoneId];
		}
	}
}
