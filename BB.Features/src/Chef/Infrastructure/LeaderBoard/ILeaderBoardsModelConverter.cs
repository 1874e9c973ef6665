/*
 * Turns a ChefLeaderBoardsResponse from the server into the domain ChefLeaderBoardsModel.
 */
#nullable enable

using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Infrastructure.Communication.Dto;

namespace BB.Features.Chef.Infrastructure.LeaderBoard
{
	internal interface ILeaderBoardsModelConverter
	{
		ChefLeaderBoardsModel Convert(ChefLeaderBoardsResponse response);
	}
}
