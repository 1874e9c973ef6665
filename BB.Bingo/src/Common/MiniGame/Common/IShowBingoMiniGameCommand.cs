/*
 * Contract for showing a bingo mini-game in a view context, cancellable by token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Controllers;

namespace BB.Bingo.Common.Minigame.Common
{
	public interface IShowBingoMiniGameCommand
	{
		Task ExecuteAsync(IBingoMiniGame game, IViewContext viewContext, CancellationToken token);
	}
}
