/*
 * Base for round results and the result type the round controller completes with; it adds nothing
 * to ControllerResultBase.
 */
using BB.Controllers;
using JetBrains.Annotations;

namespace BB.Slots.Features.PickGames.Common.Controllers.Results
{
	internal class PickGameRoundResultBase : ControllerResultBase
	{
		public PickGameRoundResultBase([NotNull] ControllerBase controller) : base(controller)
		{
		}
	}
}
