/*
 * Declares the context a feature runs in: its view context, a settable binding context, current
 * and source controllers, a stop token and a context model. It also injects features synchronously
 * or asynchronously, continues, interrupts or interrupts with a continuation task factory, and
 * receives action start and result notices whose types match IFeatureActionResultProducer's
 * events.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Controllers;
using Core;

namespace BB.Features.FeaturedSystem
{
	public interface IFeatureContext
	{
		IViewContext ViewContext { get; }

		IComponentsBindingContext BindingContext { get; set; }

		ControllerBase Controller { get; }

		ControllerBase SourceController { get; }

		CancellationToken StopToken { get; }

		IFeatureContextModel ContextModel { get; }

		void Inject(FeatureModel feature, bool preserve);

		Task InjectAsync(FeatureModel feature, bool preserve);

		void Continue();

		void Interrupt();

		void InterruptAndContinueWithTask(Func<Task> continuationTaskFunc);

		void OnActionHandlingStarting(ActionModel action);

		void OnActionResult(ActionModel action, IOperationResult result);
	}
}
