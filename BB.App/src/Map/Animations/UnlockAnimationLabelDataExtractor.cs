/*
 * Builds a label data snapshot from a city facade, choosing the builder by the requested type from
 * a fixed table of four types.
 */
using System;
using System.Collections.Generic;
using BB.Features.Stars.Models;
using BB.Features.City;

namespace BB.App.Map.Animations
{
    public class UnlockAnimationLabelDataExtractor : IUnlockAnimationLabelDataExtractor
    {
        /// <summary>
        /// When the facade does not support stars, stars fall back to 0 and the key to false. The
        /// completed flag comes from the current tier's collection progress.
        /// </summary>
        private readonly Dictionary<Type, Func<ICityFacade, ILockedLabelElementData>> _labelTypeMap
            = new Dictionary<Type, Func<ICityFacade, ILockedLabelElementData>>
            {
                {typeof(CityLockedData), facade => new CityLockedData(facade.Locked)},
                {typeof(StarsData), facade => new StarsData(facade.SupportsStars ? facade.GetStarsProgressInfo().Stars : 0)},
                {typeof(KeyData), facade => new KeyData(facade.SupportsStars && facade.UnlocksNextCity)},
                {typeof(CityCompletedData), facade => new CityCompletedData(facade.TiersInfo.GetCurrentTier().GetCollectionProgress().IsCompleted)}
            };

        public TLabelData ExtractValue<TLabelData>(ICityFacade facade) where TLabelData : ILockedLabelElementData
        {
            Type labelDataType = typeof(TLabelData);
            
            // A type that is not in the table makes the indexer throw KeyNotFoundException.
            return (TLabelData) _labelTypeMap[labelDataType](facade);
        }
    }
}
