/*
 * Builds a feature controller asynchronously from a feature model and a view context, wrapped in
 * an OperationResult.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Model;
using Core;

namespace BB.Features.FeaturedSystem.Controller
{
	public interface IFeatureControllerFactory
	{
		Task<OperationResult<FeatureControllerBase>> CreateAsync(FeatureModel feature, IViewContext viewContext);
	}
}
