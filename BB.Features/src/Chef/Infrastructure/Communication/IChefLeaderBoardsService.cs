/*
 * Declares leaderboard access: all boards, loaded with a view context; the current board, loaded
 * without one; and a synchronous impression report taking the board type and rank.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Models;
using BB.Controllers;
using Core;

namespace BB.Features.Chef.Infrastructure.Communication
{
	internal interface IChefLeaderBoardsService
	{
		Task<IOperationResult<ChefLeaderBoardsModel>> GetLeaderBoardsAsync(IViewContext viewContext, CancellationToken token);

		Task<IOperationResult<ChefLeaderBoardsModel>> GetCurrentLeaderBoardAsync(CancellationToken token);
		
		void SendLeaderBoardImpression(ChefLeaderBoardType leaderBoardType, int rank);
	}
}
