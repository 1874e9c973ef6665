/*
 * Init event that starts a pick game again from saved data instead of starting it fresh.
 */
using BB.Slots.Common.Controllers.Events;
using JetBrains.Annotations;

namespace BB.Slots.Features.PickGames.Common.Controllers.Events
{
	public class PickGameRestoreEvent : MinigameInitEvent
	{
		[NotNull] public readonly PickGameRestoreData Data;

		public PickGameRestoreEvent([NotNull] PickGameRestoreData data)
		{
			Data = data;
		}
	}
}
