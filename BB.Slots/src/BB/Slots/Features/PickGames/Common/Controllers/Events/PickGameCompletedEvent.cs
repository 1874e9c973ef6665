/*
 * Event that ends a mini game; it carries the total win and the last server response of the pick
 * game.
 */
using BB.Slots.Common.Controllers.Events;
using BB.Slots.Common.Networking.Models.SpinResult;
using JetBrains.Annotations;

namespace BB.Slots.Features.PickGames.Common.Controllers.Events
{
	public class PickGameCompletedEvent : MinigameEndEvent
	{
		public readonly long WinAmount;
		public readonly SpinResultModel LastResponse;

		public PickGameCompletedEvent(long winAmount, SpinResultModel lastResponse)
		{
			WinAmount = winAmount;
			LastResponse = lastResponse;
		}
	}
}
