/*
 * Keeps the live collection pass items in a dictionary keyed by pass id, filling it from server
 * DTOs through Collect or from granted rewards through Add. Each model comes from the converter
 * and each item from the pass factory. Items are disposed when they are removed or cleared, so the
 * storage owns their lifetime.
 */
using System.Collections.Generic;
using BB.Features.CollectionPass.Common.Models;
using BB.Features.Communication.Authentication;
using BB.Features.Models.Rewards;
using BB.Logging;
using BB.Utils;
using XLog;

namespace BB.Features.CollectionPass.Common
{
    public class CollectionPassDataStorage : ICollectionPassDataStorage
    {
        private static readonly Logger Log =
            LogManager.Default.GetLogger(nameof(CollectionPassDataStorage), LogCategory.Bingo);

        private readonly ICollectionPassDataConverter _dataConverter;

        private readonly ICollectionPassFactory _passFactory;

        /// <summary>
        /// Keyed by the item's Id; every insert goes through CreateAndAddPass.
        /// </summary>
        private readonly Dictionary<string, CollectionPassItem> _passes;

        public CollectionPassDataStorage(ICollectionPassDataConverter dataConverter,
            ICollectionPassFactory passFactory)
        {
            _dataConverter = dataConverter;
            _passFactory = passFactory;

            _passes = new Dictionary<string, CollectionPassItem>();
        }

        public bool ShouldTutorialBeShown { get; set; }

        public void Collect(CollectionPassDto passDto)
        {
            // Overwritten on every Collect, so the last server payload decides whether the
            // tutorial is shown.
            ShouldTutorialBeShown = passDto.shouldTutorialBeShown;

            // No id check here: Dictionary.Add throws if a pass with the same id is already
            // stored.
            foreach (var itemDto in passDto.passes)
            {
                var passModel = _dataConverter.ToCollectionPassModel(itemDto);
                CreateAndAddPass(passModel);

                Log.Info($"Collection pass id:{passModel.Id} collected");
            }
        }

        public void Add(RewardModel rewardModel)
        {
            var passModel = _dataConverter.ToCollectionPassModel(rewardModel);
            // Skips a pass that is already stored, so applying the same reward twice keeps one
            // item instead of making Dictionary.Add throw.
            if (_passes.ContainsKey(passModel.Id) == false)
            {
                CreateAndAddPass(passModel);
                Log.Info($"Collection pass id:{passModel.Id} added");
            }
        }


        public void Remove(string id)
        {
            if (_passes.ContainsKey(id))
            {
                // Disposed before removal, since after removal the storage holds no reference to
                // it.
                _passes[id].Dispose();
                _passes.Remove(id);

                Log.Info($"Collection pass id:{id} removed");
            }
        }

        public void Clear()
        {
            _passes.Values.ForEach(f => f.Dispose());
            _passes.Clear();
        }

        public IEnumerable<CollectionPassItem> GetAllPasses()
        {
            // Returns the dictionary's live value collection, so later adds and removes show
            // through it, and changing the storage while enumerating it throws.
            return _passes.Values;
        }

        private void CreateAndAddPass(CollectionPassModel passModel)
        {
            var pass = _passFactory.CreatePass(passModel);

            _passes.Add(pass.Id, pass);
        }
    }
}
