/*
 * Answers questions about level-based unlocks, using only the repository models of the level type.
 * LastUnlockedFeature and NextLockedFeature both sort those models by UnlockAtLevel and compare
 * them with the session's PreviousLevel. Between them they split the sorted list at that level.
 */
using System.Linq;
using BB.Features.Communication;
using BB.Features.GradualUnlock.Model;

namespace BB.Features.GradualUnlock.Infrastructure
{
    internal class GradualUnlockAtLevelFacade : IGradualUnlockAtLevelFacade
    {
        private readonly IGradualUnlockRepository _repository;
        private readonly GameSession _gameSession;

        public GradualUnlockAtLevelFacade(
            IGradualUnlockRepository repository,
            GameSession gameSession)
        {
            _repository = repository;
            _gameSession = gameSession;
        }

        public bool IsActive => _repository.List<GradualUnlockAtLevelModel>().Any();

        public bool HasAnyLockedFeatures => IsActive && _repository.List<GradualUnlockAtLevelModel>().Any(m => m.State == GradualUnlockState.Locked);

        public GradualUnlockAtLevelModel LastUnlockedFeature
        {
            get
            {
                long currentLevel = _gameSession.UserInventory.LevelInfo.PreviousLevel;
                // Example: with thresholds 5, 10 and 20 and a level of 10, this returns the model
                // at 10 and NextLockedFeature returns the model at 20. A level of 3 gives null
                // here and the model at 5 there.
                return GetOrderedModels().LastOrDefault(m => currentLevel >= m.UnlockAtLevel);
            }
        }

        public GradualUnlockAtLevelModel NextLockedFeature
        {
            get
            {
                long currentLevel = _gameSession.UserInventory.LevelInfo.PreviousLevel;
                return GetOrderedModels().FirstOrDefault(m => currentLevel < m.UnlockAtLevel);
            }
        }

        /// <summary>
        /// OrderBy is a stable sort, so models sharing an UnlockAtLevel keep the repository's
        /// enumeration order.
        /// </summary>
        private IOrderedEnumerable<GradualUnlockAtLevelModel> GetOrderedModels() => _repository.List<GradualUnlockAtLevelModel>().OrderBy(m => m.UnlockAtLevel);
    }
}
