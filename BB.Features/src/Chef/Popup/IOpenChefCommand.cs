/*
 * Public way to open the chef, either by a link action or by an int id. Each call takes a
 * ChefOpenSource and an optional view context that defaults to null.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;

namespace BB.Features.Chef.Popup
{
	public interface IOpenChefCommand
	{
		Task ExecuteAsync(ControllerBase controller, ChefLinkAction linkAction, ChefOpenSource source, IViewContext viewContext = null);
		Task ExecuteAsync(ControllerBase controller, int id, ChefOpenSource source, IViewContext viewContext = null);
		/// <summary>
		/// This variant hands back an IControllerCommand instead of only completing.
		/// </summary>
		Task<IControllerCommand> ExecuteAsStandaloneFeatureAsync(ControllerBase controller, ChefLinkAction linkAction, ChefOpenSource source, IViewContext viewContext = null);
	}
}
