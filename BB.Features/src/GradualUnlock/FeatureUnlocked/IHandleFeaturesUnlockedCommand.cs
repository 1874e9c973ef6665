/*
 * Takes a sequence of GradualUnlockFeature values instead of one model, plus the same controller,
 * view context and token.
 */
using BB.Controllers;
using BB.Features.GradualUnlock.Model;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.GradualUnlock.FeatureUnlocked
{
	internal interface IHandleFeaturesUnlockedCommand
	{
		Task ExecuteAsync(IEnumerable<GradualUnlockFeature> feature, ControllerBase controller, IViewContext viewContext, CancellationToken token);
	}
}
