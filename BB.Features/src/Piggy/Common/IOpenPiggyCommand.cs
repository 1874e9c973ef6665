/*
 * Takes the parent controller, the PiggySource that led to opening and a view context; the
 * returned Task has no result.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Piggy.Common.Data;

namespace BB.Features.Piggy.Common
{
	/// <summary> Opens piggy-mini-game </summary>
	public interface IOpenPiggyCommand
	{
		Task ExecuteAsync(ControllerBase parent, PiggySource source, IViewContext viewContext);
	}
}
