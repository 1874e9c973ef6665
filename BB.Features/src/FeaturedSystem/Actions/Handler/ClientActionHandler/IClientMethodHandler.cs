/*
 * A handler states through CanHandle which MethodType it accepts, and HandleAsync then takes the
 * ClientMethodAction with its controller and view context.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem.Actions.Model;

namespace BB.Features.FeaturedSystem.Actions.Handler.ClientActionHandler
{
	public interface IClientMethodHandler
	{
		bool CanHandle(MethodType methodType);
		Task HandleAsync(ClientMethodAction action, ControllerBase controllerBase, IViewContext viewContext);
	}
}
