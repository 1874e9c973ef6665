/*
 * Contract exposing a slot's bet type and UI type, updated from a slot-city model, and saying
 * whether a slot module is supported.
 */
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Ui;

namespace BB.Slots.Common.Data
{
    public interface ISlotFeaturesProvider
    {
        BetType BetType { get; }
        SlotUiType UiType { get; }
        void UpdateFeaturesInfo(SlotCityModel model);
        bool SupportsModule(SlotModule module);
    }
}
