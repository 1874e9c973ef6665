/*
 * Hands out increasing indices from a setting property that starts at -1, so the first GetIndex
 * call returns 0, the next 1, and so on.
 */
using BB.Features.Settings;

namespace BB.Features.Payments.Cash.Flow
{
    public class RecoveryExtraIndexProvider : IRecoveryExtraIndexProvider
    {
        public readonly SettingProperty<int> RecoveryExtraIndex;
        
        public RecoveryExtraIndexProvider(ApplicationSetttingsProvider applicationSetttingsProvider)
        {
            RecoveryExtraIndex = applicationSetttingsProvider.GetOrCreateProperty(nameof(RecoveryExtraIndex), -1);
        }
        
        public int GetIndex()
        {
            RecoveryExtraIndex.Value++;
            return RecoveryExtraIndex.Value;
        }

    }
}
