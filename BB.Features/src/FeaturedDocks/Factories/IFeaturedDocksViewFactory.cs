/*
 * Declares one cancellable asynchronous creation, by skin name, of a custom tab's button and
 * background views, returned as a named tuple inside an IOperationResult.
 */
using BB.Features.FeaturedDocks.Views;
using Core;
using Monosyne;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.FeaturedDocks.Factories
{
	public interface IFeaturedDocksViewFactory
	{
		Task<IOperationResult<(ICustomTabButtonView ButtonView, ICustomTabBackgroundView BackgroundView)>> CreateCustomTabViewAsync(string skinName, CancellationToken token);
	}
}
