/*
 * Shows the unlocked popup for one feature and returns its FeatureUnlockedPopupResult, Close or
 * OpenFeature, inside an OperationResult.
 */
using BB.Controllers;
using BB.Features.GradualUnlock.Model;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.GradualUnlock.FeatureUnlocked
{
	internal interface IShowFeatureUnlockedPopupCommand
	{
		Task<OperationResult<FeatureUnlockedPopupResult>> ExecuteAsync(GradualUnlockFeature feature, IViewContext viewContext, CancellationToken token);
	}
}
