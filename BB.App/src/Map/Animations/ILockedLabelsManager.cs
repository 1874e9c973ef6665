/*
 * Stores label data locked per city id, with the data type chosen by the type argument.
 */
using BB.Features.Stars.Models;

namespace BB.App.Map.Animations
{
    public interface ILockedLabelsManager
    {
        void LockLabelData<TLabelData>(int cityId) where TLabelData : ILockedLabelElementData;

        void ReleaseLabelData(int cityId);

        /// <summary>
        /// Follows the Try pattern: false means no locked data of that type for the city.
        /// </summary>
        bool TryGetLockedData<TLabelData>(int cityId, out TLabelData labelData) where TLabelData : ILockedLabelElementData;

        void CleanLockedData();
    }
}
