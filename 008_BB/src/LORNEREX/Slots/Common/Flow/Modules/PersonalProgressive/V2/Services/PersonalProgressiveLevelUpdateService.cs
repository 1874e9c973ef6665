using System.Threading.Tasks;
using LORNEREX.Slots.Common.Flow.Modules.PersonalProgressive.Common.Views;
using LORNEREX.Slots.Common.Ui.Popups.Base;
using Monosyne;

namespace LORNEREX.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services
{
    internal class PersonalProgressiveLevelUpdateService : IPersonalProgressiveLevelUpdateService
    {
        private readonly ISlotPopupsFactory _slotPopupsFactory;

        public PersonalProgressiveLevelUpdateService(ISlotPopupsFactory slotPopupsFactory)
        {
            _slotPopupsFactory = slotPopupsFactory;
        }

        /// <summary>
        /// Shows the level-up popup with the given level and completes when the popup task
        /// completes.
        /// </summary>
        public async Task ShowUpgradeAsync(int level)
        {
            await _slotPopupsFactory.ShowSlotPopupAsync<IProgressiveLevelUpdatedPopup, Unit>(p => p.SetLevel(level));
        }
    }
}
