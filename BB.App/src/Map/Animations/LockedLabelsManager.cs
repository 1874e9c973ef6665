/*
 * Stores per-city snapshots of label data, one per data type, taken from the city facade through
 * the extractor at the moment of locking. Callers lock data for a city, later read it back by type
 * with TryGetLockedData, and then release one city or clean everything. Cleaning also clears the
 * unlock animation data collector's list. Only bingo map cities get snapshots.
 */
using System;
using System.Collections.Generic;
using BB.Features.Stars.Models;
using BB.Features.City;

namespace BB.App.Map.Animations
{
    public class LockedLabelsManager : ILockedLabelsManager
    {
        private readonly Func<int, ICityFacade> _cityFacadeFactory;
        private readonly IUnlockAnimationLabelDataExtractor _labelDataExtractor;
        private readonly IUnlockAnimationDataCollector _unlockAnimationDataCollector;
        /// <summary>
        /// Maps a city id to a second map, from the runtime type of the data to the snapshot, so
        /// each city holds at most one value per type.
        /// </summary>
        private readonly Dictionary<int, Dictionary<Type, ILockedLabelElementData>> _lockedLabelsData = new Dictionary<int, Dictionary<Type, ILockedLabelElementData>>();
        
        public LockedLabelsManager(
            Func<int, ICityFacade> cityFacadeFactory,
            IUnlockAnimationLabelDataExtractor labelDataExtractor,
            IUnlockAnimationDataCollector unlockAnimationDataCollector
        )
        {
            _cityFacadeFactory = cityFacadeFactory;
            _labelDataExtractor = labelDataExtractor;
            _unlockAnimationDataCollector = unlockAnimationDataCollector;
        }

        public void LockLabelData<TLabelData>(int cityId) where TLabelData : ILockedLabelElementData
        {
            ICityFacade city = _cityFacadeFactory.Invoke(cityId);
            // Cities not on the bingo map are skipped, so TryGetLockedData returns false for them.
            if (!city.City.IsBingoMapCity)
            {
                return;
            }

            TLabelData data = _labelDataExtractor.ExtractValue<TLabelData>(city);
            if (_lockedLabelsData.TryGetValue(cityId, out var cityLabelsData))
            {
                // Locking the same type again overwrites the earlier snapshot. The key is
                // data.GetType(), so a lookup by TLabelData finds the entry only when the runtime
                // type equals TLabelData.
                cityLabelsData[data.GetType()] = data;
            }
            else
            {
                // The capacity of 2 is only an initial size; the dictionary grows when more types
                // are locked.
                cityLabelsData = new Dictionary<Type, ILockedLabelElementData>(2)
                {
                    { data.GetType(), data }
                };
                _lockedLabelsData[cityId] = cityLabelsData;
            }
        }
        
        
        public void ReleaseLabelData(int cityId)
        {
            _lockedLabelsData.Remove(cityId);
        }

        public bool TryGetLockedData<TLabelData>(int cityId, out TLabelData labelData) where TLabelData : ILockedLabelElementData
        {
            labelData = default(TLabelData);
            
            if (!_lockedLabelsData.TryGetValue(cityId, out var elementData))
            {
                return false;
            }

            // The lookup uses typeof(TLabelData), which matches the GetType() key when the
            // extractor returned exactly that type.
            if (!elementData.TryGetValue(typeof(TLabelData), out var data))
            {
                return false;
            }

            labelData = (TLabelData)data;
            return true;
        }

        public void CleanLockedData()
        {
            _lockedLabelsData.Clear();
            _unlockAnimationDataCollector.Clean();
        }
    }
}
