using System.Collections.Generic;
using BB.Features.Communication.Authentication;
using BB.Features.Models.Rewards;

namespace BB.Features.CollectionPass.Common
{
    public interface ICollectionPassDataStorage
    {
        /// <summary>
        /// Saved with the storage, so the flag lasts beyond a single check.
        /// </summary>
        bool ShouldTutorialBeShown { get; set; }

        /// <summary>
        /// Fill storage with data from <see cref="CollectionPassDto"/>
        /// </summary>
        /// <param name="passDtos">Dto containing all Collection Pass data</param>
        void Collect(CollectionPassDto passDtos);
        
        /// <summary>
        /// Adds Collection Pass to current storage
        /// </summary>
        /// <param name="rewardModel">Collection Pass model to add</param>
        void Add(RewardModel rewardModel);
        
        /// <summary>
        /// Removes desired Collection Pass by id
        /// </summary>
        /// <param name="id">Collection Pass id</param>
        void Remove(string id);
        
        /// <summary>
        /// Removes all Collection Passes from the repository.
        /// </summary>
        void Clear();
        
        /// <summary>
        /// Gets all available Collection Passes from the storage.
        /// </summary>
        /// <returns>Collection of all <see cref="CollectionPassItem"/></returns>
        IEnumerable<CollectionPassItem> GetAllPasses();
    }
}
