/*
 * Resolves the label values for one city given at construction. GetData first asks the locked
 * labels manager for a value held for that city. Only when none exists does it fetch the city
 * facade through the factory and extract the value from it.
 */
using System;
using BB.App.Map.Animations;
using BB.Features.City;
using BB.Features.Stars.Models;

namespace BB.App.Map.Processors.Providers
{
    public class LabelProcessorDataProvider : ILabelProcessorDataProvider
    {
        private readonly int _cityId;
        private readonly Func<int, ICityFacade> _cityFacadeFactory;
        private readonly ILockedLabelsManager _lockedLabelsManager;
        private readonly IUnlockAnimationLabelDataExtractor _labelDataExtractor;

        public LabelProcessorDataProvider(
            int cityId,
            Func<int, ICityFacade> cityFacadeFactory,
            ILockedLabelsManager lockedLabelsManager,
            IUnlockAnimationLabelDataExtractor labelDataExtractor
        )
        {
            _cityId = cityId;
            _cityFacadeFactory = cityFacadeFactory;
            _lockedLabelsManager = lockedLabelsManager;
            _labelDataExtractor = labelDataExtractor;
        }

        /// <summary>
        /// Held data comes first, so the label processors show a held value even when the city
        /// facade holds a different live value.
        /// </summary>
        public TLabelData GetData<TLabelData>()
            where TLabelData : ILockedLabelElementData
        {
            if (_lockedLabelsManager.TryGetLockedData<TLabelData>(_cityId, out var lockedData))
            {
                return lockedData;
            }

            // The facade is fetched only in this fallback path, on each call that reaches it.
            var cityFacade = _cityFacadeFactory(_cityId);
            return _labelDataExtractor.ExtractValue<TLabelData>(cityFacade);
        }
    }
}
