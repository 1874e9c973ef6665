/*
 * Result for a pick game that ended without completing; it carries only the controller.
 */
using BB.Controllers;
using JetBrains.Annotations;

namespace BB.Slots.Features.PickGames.Common.Controllers.Results
{
	internal class PickGameCanceledResult : PickGameResultBase
	{
		public PickGameCanceledResult([NotNull] ControllerBase controller) : base(controller)
		{
		}
	}
}
