/*
 * Bridges a controller to the city unlock animator. It logs once, passes the controller's view
 * context and stop token to the animator, and returns the animator's task without awaiting it.
 */
using System.Threading.Tasks;
using BB.Controllers;
using XLog;

namespace BB.App.Map.Bingo
{
	public class BingoMapAnimationExecutor : IMapAnimationExecutor
	{
		private static readonly Logger Log = LogManager.Default.GetLogger("BingoMapAnimationExecutor");
		
		private readonly IBingoCityUnlockAnimator _bingoCityUnlockAnimator;

		public BingoMapAnimationExecutor(IBingoCityUnlockAnimator bingoCityUnlockAnimator)
		{
			_bingoCityUnlockAnimator = bingoCityUnlockAnimator;
		}

		public Task ExecuteAsync(ControllerBase controller)
		{
			Log.Info("StarUnlockAnimation execute");
			return _bingoCityUnlockAnimator.PlayAnimationAsync(controller.ViewContext, controller.StopToken);
		}
	}
}
