/*
 * Completed round result with exactly the same data as its base class. It differs only in type, so
 * consumers can tell it apart with a type check.
 */
using BB.Controllers;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.Common.Models;
using JetBrains.Annotations;

namespace BB.Slots.Features.PickGames.Common.Controllers.Results
{
	internal class PickGameRoundCompleteWithoutOutroResult : PickGameRoundCompletedResult
	{
		public PickGameRoundCompleteWithoutOutroResult([NotNull] ControllerBase controller, SpinResultModel result, WinIndicatorData indicatorData, GameStateModel state, bool isShareAvailable) : base(controller, result, indicatorData, state, isShareAvailable)
		{
		}
	}
}
