/*
 * Result of a finished round, built by the round controller's FormResult. It carries the last
 * server reply and the last non-empty win indicator. It also holds the round's final state and
 * whether sharing is available. The reply may be null if no pick was revealed.
 */
using BB.Controllers;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.Common.Models;
using JetBrains.Annotations;

namespace BB.Slots.Features.PickGames.Common.Controllers.Results
{
	internal class PickGameRoundCompletedResult : PickGameRoundResultBase
	{
		public readonly bool IsShareAvailable;
		public readonly SpinResultModel Result;
		public readonly WinIndicatorData IndicatorData;
		public readonly GameStateModel State;

		public PickGameRoundCompletedResult(
			[NotNull] ControllerBase controller,
			SpinResultModel result,
			WinIndicatorData indicatorData,
			GameStateModel state,
			bool isShareAvailable) : base(controller)
		{
			IsShareAvailable = isShareAvailable;
			Result = result;
			IndicatorData = indicatorData;
			State = state;
		}
	}
}
