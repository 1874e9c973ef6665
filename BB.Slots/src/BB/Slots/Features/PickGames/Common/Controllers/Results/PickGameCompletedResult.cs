/*
 * Result for a finished pick game, carrying the win amount and the last server response. The
 * controller passes to the base class.
 */
using BB.Controllers;
using BB.Slots.Common.Networking.Models.SpinResult;
using JetBrains.Annotations;

namespace BB.Slots.Features.PickGames.Common.Controllers.Results
{
	internal class PickGameCompletedResult : PickGameResultBase
	{
		public readonly int WinAmount;
		public readonly SpinResultModel LastResponse;

		public PickGameCompletedResult([NotNull] ControllerBase controller, SpinResultModel lastResponse, int winAmount) : base(controller)
		{
			LastResponse = lastResponse;
			WinAmount = winAmount;
		}
	}
}
