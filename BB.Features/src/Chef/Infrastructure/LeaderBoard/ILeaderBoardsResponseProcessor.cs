/*
 * Correct returns nothing, so its corrections can only land on the response object it is given.
 */
#nullable enable

using BB.Features.Chef.Infrastructure.Communication.Dto;

namespace BB.Features.Chef.Infrastructure.LeaderBoard
{
	internal interface ILeaderBoardsResponseProcessor
	{
		void Correct(ChefLeaderBoardsResponse response);
	}
}
