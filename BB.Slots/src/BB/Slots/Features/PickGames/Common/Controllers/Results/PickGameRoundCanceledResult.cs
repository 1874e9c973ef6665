/*
 * Result for a round that ended early; the round controller completes with it when a reveal fails.
 */
using BB.Controllers;
using JetBrains.Annotations;

namespace BB.Slots.Features.PickGames.Common.Controllers.Results
{
	internal class PickGameRoundCanceledResult : PickGameRoundResultBase
	{
		public PickGameRoundCanceledResult([NotNull] ControllerBase controller) : base(controller)
		{
		}
	}
}
