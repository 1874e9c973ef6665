/*
 * Authenticated request body naming a type, a city and the obstacle ids to ignore.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Bingo.Room.Common.Communication.Dtos
{
	internal class ObstacleTrailUpdateCompletionTooltipStateRequestDto : AuthenticatedRequestBase
	{
		public string type;
		public int cityId;
		public string[] ignoredObstacleIds;
	}
}
