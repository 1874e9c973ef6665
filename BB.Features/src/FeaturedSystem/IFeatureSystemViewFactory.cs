/*
 * Creates a feature's content view asynchronously for a controller and a feature model,
 * cancellable by a token, and returns it inside an IOperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Model;
using Core;

namespace BB.Features.FeaturedSystem
{
	public interface IFeatureSystemViewFactory
	{
		Task<IOperationResult<IContentView>> CreateAsync(ControllerBase controller, FeatureModel featureModel, CancellationToken cancellationToken);
	}
}
