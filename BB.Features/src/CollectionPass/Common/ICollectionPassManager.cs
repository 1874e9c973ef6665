using System;

namespace BB.Features.CollectionPass.Common
{
    public interface ICollectionPassManager
    {
        /// <summary>
        /// Passes two counts when the number of passes changes.
        /// </summary>
        event Action<int, int> PassCountChanged;
        
        /// <summary>
        /// Try to use targeted Collection Pass.
        /// </summary>
        /// <param name="id">The id of the <see cref="CollectionPassItem"/> that should be used.</param>
        void UsePass(string id);

        /// <summary>
        /// Try to get Collection Pass by id from the storage.
        /// </summary>
        /// <param name="id">The id of the <see cref="CollectionPassItem"/> that should be obtained.</param>
        /// <param name="pass">Target <see cref="CollectionPassItem"/> object</param>
        /// <returns>true if successful otherwise, false</returns>
        bool TryGetPassById(string id, out CollectionPassItem pass);

        /// <summary>
        /// Gets amount of available passes
        /// </summary>
        /// <returns>Amount of available passes</returns>
        int GetActivePassesCount();
        
        /// <summary>
        /// Gets amount of all passes, available and expired
        /// </summary>
        /// <returns>Amount of all passes</returns>
        int GetAllPassesCount();
        
        /// <summary>
        /// Method for making tutorial no longer required to show.
        /// </summary>
        void DeactivateTutorial();
        
        /// <summary>
        /// Checks whether tutorial should be shown.
        /// </summary>
        /// <returns>whether tutorial should now be shown.</returns>
        bool ShouldTutorialBeShown();

        /// <summary>
        /// Empties the pass storage.
        /// </summary>
        void RemoveAllPasses();

        /// <summary>
        /// Gets all available Collection Passes from the storage.
        /// </summary>
        /// <returns>Collection of all <see cref="CollectionPassItem"/></returns>
        CollectionPassItem[] GetAllPasses();
    }
}
