/*
 * Collects update data from a slot city model.
 */
using BB.Slots.Common.Networking.Models.Machine;

namespace BB.Slots.Common.Flow.Modules.Common.Services
{
	public interface ISlotDataUpdateCollector
	{
		void Collect(SlotCityModel slotModel);
	}
}
