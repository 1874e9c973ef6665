/*
 * Response payload with no fields.
 */
namespace BB.Bingo.Room.Common.Communication.Dtos
{
	public class ObstacleTrailUpdateCompletionTooltipStateResponseDto
	{
	}
}
