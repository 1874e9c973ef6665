/*
 * Shows the progressive level-updated popup through the slot popups factory, passing a callback
 * that sets the given level on it, and completes when the factory's task completes.
 */
using System.Threading.Tasks;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Views;
using BB.Slots.Common.Ui.Popups.Base;
using Monosyne;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services
{
    internal class PersonalProgressiveLevelUpdateService : IPersonalProgressiveLevelUpdateService
    {
        private readonly ISlotPopupsFactory _slotPopupsFactory;

        public PersonalProgressiveLevelUpdateService(ISlotPopupsFactory slotPopupsFactory)
        {
            _slotPopupsFactory = slotPopupsFactory;
        }

        public async Task ShowUpgradeAsync(int level)
        {
            await _slotPopupsFactory.ShowSlotPopupAsync<IProgressiveLevelUpdatedPopup, Unit>(p => p.SetLevel(level));
        }
    }
}
