/*
 * Runs asynchronously for a controller and a store opening context, with an optional view context
 * that defaults to null.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Store.Impression;

namespace BB.Features.FeaturedSystem
{
	public interface IShowOutOfCoinsCommand
	{
		Task ExecuteAsync(ControllerBase controller, StoreOpeningContext openingContext, IViewContext viewContext = null);
	}
}
