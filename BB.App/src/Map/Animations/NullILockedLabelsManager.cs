/*
 * A no-op ILockedLabelsManager. Locking, releasing and cleaning do nothing, and TryGetLockedData
 * always reports no data.
 */
using BB.Features.Stars.Models;

namespace BB.App.Map.Animations
{
    public class NullILockedLabelsManager : ILockedLabelsManager
    {
        public void LockLabelData<TLabelData>(int cityId) where TLabelData : ILockedLabelElementData
        {
        }

        public void ReleaseLabelData(int cityId)
        {
        }

        public bool TryGetLockedData<TLabelData>(int cityId, out TLabelData labelData) where TLabelData : ILockedLabelElementData
        {
            // The out parameter must be assigned, so it gets the type's default, which is null for
            // reference types.
            labelData = default(TLabelData);
            return false;
        }

        public void CleanLockedData()
        {
        }
    }
}
