/*
 * Records which modules the current machine offers and which bet and UI version it uses, refreshed
 * from each city model.
 */
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Ui;
using BB.Utils;
using System.Linq;

namespace BB.Slots.Common.Data
{
    public class SlotFeaturesProvider : ISlotFeaturesProvider
    {
        private SlotModule[] _availableModules;

        public SlotFeaturesProvider()
        {
            _availableModules = new SlotModule[0];
        }

        public BetType BetType { get; private set; }

        public SlotUiType UiType { get; private set; }

        /// <summary>
        /// Version 1 wins when the machine has both kinds of bet structures. When it has neither,
        /// BetType and UiType keep their earlier values.
        /// </summary>
        public void UpdateFeaturesInfo(SlotCityModel model)
        {
            _availableModules = model.Machine.AvailableModules;

            if (!EnumerableExtensions.IsNullOrEmpty(model.Machine.BetStructures))
            {
                BetType = BetType.Version1;
                UiType = SlotUiType.Version1;
            }
            else if (!EnumerableExtensions.IsNullOrEmpty(model.Machine.BetStructuresV2))
            {
                BetType = BetType.Version2;
                UiType = SlotUiType.Version2;
            }
        }

        /// <summary>
        /// Returns false until the first update, because the module list starts empty.
        /// </summary>
        public bool SupportsModule(SlotModule module)
        {
            return _availableModules.Contains(module);
        }
    }
}
