/*
 * Async command that handles one unlocked feature, given as its GradualUnlockModel together with a
 * controller, a view context and a token.
 */
using BB.Controllers;
using BB.Features.GradualUnlock.Model;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.GradualUnlock.FeatureUnlocked
{
	internal interface IHandleFeatureUnlockedCommand
	{
		Task ExecuteAsync(GradualUnlockModel model, ControllerBase controller, IViewContext viewContext, CancellationToken token);
	}
}
