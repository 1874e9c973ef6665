/*
 * Tracks the player's collection passes in a storage object and raises PassCountChanged with the
 * active and total counts when a pass is given, used, cleared or expires. OnExpired is attached to
 * each pass stored at construction and to each newly given pass. It is detached before a pass is
 * removed, so only passes still in storage notify the manager.
 */
using System;
using System.Linq;
using BB.Features.Models.Rewards;
using BB.Utils;
using Core;

namespace BB.Features.CollectionPass.Common
{
    public class CollectionPassManager : ICollectionPassManager, ICollectionPassEventDispatcher
    {
        private readonly ICollectionPassDataStorage _passStorage;

        public CollectionPassManager(ICollectionPassDataStorage passStorage)
        {
            _passStorage = passStorage;

            _passStorage.GetAllPasses().ForEach(f => { f.Expired += OnExpired; });
        }

        /// <summary>
        /// Starts with an empty handler, so raising it needs no null check. The arguments are the
        /// active count, then the total count.
        /// </summary>
        public event Action<int, int> PassCountChanged = (a, b) => { };

        public void Give(RewardModel rewardModel)
        {
            _passStorage.Add(rewardModel);

            // The pass is looked up by the reward's pass id after it is added. If nothing matches,
            // no handler is attached and no event is raised.
            if (TryGetPassById(rewardModel.Options.CollectionPass.Id, out var passItem))
            {
                passItem.Expired += OnExpired;

                RaisePassCountChanged();
            }
        }


        public void UsePass(string id)
        {
            if (TryGetPassById(id, out var passItem))
            {
                passItem.Expired -= OnExpired;

                _passStorage.Remove(id);

                RaisePassCountChanged();
            }
        }

        public bool TryGetPassById(string id, out CollectionPassItem pass)
        {
            // Returns the first pass with a matching id, so any duplicates after it are not seen.
            pass = _passStorage.GetAllPasses().FirstOrDefault(f => f.Id == id);
            return pass != null;
        }

        public int GetActivePassesCount()
        {
            return _passStorage.GetAllPasses().Count(p => p.IsActive);
        }

        public int GetAllPassesCount()
        {
            return _passStorage.GetAllPasses().Count();
        }

        public void DeactivateTutorial()
        {
            _passStorage.ShouldTutorialBeShown = false;
        }

        public bool ShouldTutorialBeShown()
        {
            return _passStorage.ShouldTutorialBeShown;
        }

        public void RemoveAllPasses()
        {
            _passStorage.GetAllPasses().ForEach(p => { p.Expired -= OnExpired; });
            _passStorage.Clear();

            RaisePassCountChanged();
        }

        public CollectionPassItem[] GetAllPasses()
        {
            var passes = _passStorage.GetAllPasses().ToArray();
            // Sorts a copy using CollectionPassItem's own comparison, so the storage order is left
            // unchanged.
            Array.Sort(passes);
            return passes;
        }

        private void OnExpired()
        {
            RaisePassCountChanged();
        }

        private void RaisePassCountChanged()
        {
            PassCountChanged(GetActivePassesCount(), GetAllPassesCount());
        }
    }
}
