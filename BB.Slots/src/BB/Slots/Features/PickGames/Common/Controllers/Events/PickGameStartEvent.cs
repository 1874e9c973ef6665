/*
 * Init event that starts a new pick game with its start data.
 */
using BB.Slots.Common.Controllers.Events;
using JetBrains.Annotations;

namespace BB.Slots.Features.PickGames.Common.Controllers.Events
{
	public class PickGameStartEvent : MinigameInitEvent
	{
		[NotNull] public readonly PickGameStartData Data;

		public PickGameStartEvent([NotNull] PickGameStartData data)
		{
			Data = data;
		}
	}
}
