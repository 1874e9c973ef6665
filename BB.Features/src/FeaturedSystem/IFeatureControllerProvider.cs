/*
 * Supplies a feature controller for a feature model under a parent controller; the view context is
 * optional and the result comes wrapped in an OperationResult.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.FeaturedSystem.Features.Model;
using Core;

namespace BB.Features.FeaturedSystem
{
	public interface IFeatureControllerProvider
	{
		Task<OperationResult<FeatureControllerBase>> ProvideAsync(ControllerBase controller, FeatureModel featureModel, IViewContext viewContext = null);
	}
}
