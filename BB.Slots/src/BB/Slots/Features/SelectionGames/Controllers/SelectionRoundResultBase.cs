/*
 * Base for round results; it only forwards the reporting controller.
 */
using BB.Controllers;

namespace BB.Slots.Features.SelectionGames.Controllers
{
	internal class SelectionRoundResultBase : ControllerResultBase
	{
		public SelectionRoundResultBase(ControllerBase controller)
			: base(controller)
		{
		}
	}
}
