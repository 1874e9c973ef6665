/*
 * Round result with no data beyond the controller; its type alone tells a canceled round apart
 * from a complete one.
 */
using BB.Controllers;
using BB.Features.Feed.Model;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Features.SelectionGames.Controllers
{
	internal class SelectionRoundCanceledResult : SelectionRoundResultBase
	{
		public SelectionRoundCanceledResult(ControllerBase controller)
			: base(controller)
		{
		}
	}
}
