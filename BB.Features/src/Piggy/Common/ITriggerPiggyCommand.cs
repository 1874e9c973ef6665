/*
 * Takes the same inputs as IOpenPiggyCommand: a controller, the PiggySource and a view context.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Piggy.Common.Data;

namespace BB.Features.Piggy.Common
{
	public interface ITriggerPiggyCommand
	{
		Task ExecuteAsync(ControllerBase controller, PiggySource source, IViewContext viewContext);
	}
}
