/*
 * Decorates or binds a content view under a controller, cancellable by a token. The three
 * DecorateContentAsync overloads differ by source (TriggeringParams, a FeatureModel or a
 * RenderingModel), and each has its own result type. The last two overloads and BindContentAsync
 * also take binder parameters.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using Core;

namespace BB.Features.FeaturedSystem
{
	public interface IFeaturedSystemViewDecorator
	{
		Task<DecorateFeatureModelResult> DecorateContentAsync(IContentView contentView, TriggeringParams parameters, ControllerBase controller, CancellationToken token);
		/// <summary>
		/// Returns an action result producer inside an OperationResult.
		/// </summary>
		Task<OperationResult<IFeatureActionResultProducer>> DecorateContentAsync(IContentView contentView, FeatureModel feature, ControllerBase controller, CancellationToken token, FeatureComponentsBinderParameters binderParameters);
		Task<DecorateRenderingModelResult> DecorateContentAsync(IContentView contentView, RenderingModel renderingModel, ControllerBase controller, CancellationToken token, FeatureComponentsBinderParameters binderParameters);
		/// <summary>
		/// Binds instead of decorating and returns the components binding context inside an
		/// OperationResult.
		/// </summary>
		Task<OperationResult<IComponentsBindingContext>> BindContentAsync(IContentView contentView, FeatureModel feature, ControllerBase controller, CancellationToken token, FeatureComponentsBinderParameters binderParameters);
	}
}
