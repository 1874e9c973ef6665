/*
 * Creates the duel ball view and the ball panel view for a theme name. Both are cancellable tasks
 * that return an operation result instead of the view itself.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Duel.Modules.BallPanel.Views;
using Core;

namespace BB.Features.Pvp.Duel.Modules.BallPanel
{
	internal interface IPvpBallViewsFactory
	{
		Task<IOperationResult<IPvpBallView>> CreateBallViewAsync(string themeName, CancellationToken token);

		Task<IOperationResult<IPvpBallPanelView>> CreateBallPanelViewAsync(string themeName, CancellationToken token);
	}
}
