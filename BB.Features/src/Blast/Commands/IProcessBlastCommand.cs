/*
 * Contract for running the Blast flow on behalf of a controller, with an optional view context.
 */
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Blast.Commands {
	public interface IProcessBlastCommand {
	    Task ExecuteAsync(ControllerBase controller, IViewContext viewContext = null);
	}
}
