/*
 * Checks a leaderboards response and reports the outcome as a bool.
 */
#nullable enable

using BB.Features.Chef.Infrastructure.Communication.Dto;

namespace BB.Features.Chef.Infrastructure.LeaderBoard
{
	internal interface ILeaderBoardsResponseValidator
	{
		bool Validate(ChefLeaderBoardsResponse response);
	}
}
