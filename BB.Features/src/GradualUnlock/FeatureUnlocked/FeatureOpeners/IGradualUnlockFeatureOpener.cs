/*
 * OpenAsync takes no feature, so a caller first uses CanOpen to find the opener that handles a
 * given feature.
 */
using BB.Controllers;
using BB.Features.GradualUnlock.Model;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.GradualUnlock.FeatureUnlocked.FeatureOpeners
{
	internal interface IGradualUnlockFeatureOpener
	{
		bool CanOpen(GradualUnlockFeature feature);

		Task OpenAsync(ControllerBase controller, IViewContext viewContext, CancellationToken token);
	}
}
