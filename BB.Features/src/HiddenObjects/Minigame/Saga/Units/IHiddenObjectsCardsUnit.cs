/*
 * Drives the saga's level cards. It initializes, updates the active level from a card model,
 * completes the active level and unlocks the next, and replaces all levels from an array. It
 * raises ShowLevelRequested with an int and LastLevelReached.
 */
using BB.Features.HiddenObjects.Common.Models;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.HiddenObjects.Minigame.Saga.Units
{
    internal interface IHiddenObjectsCardsUnit: IDisposable
    {
        event Action<int> ShowLevelRequested;
        
        event Action LastLevelReached;

        void Initialize();

        Task UpdateActiveLevelAsync(LevelCardModel newLevelCardModel, CancellationToken token);

        Task CompleteActiveAndUnlockNextAsync(CancellationToken token);

        void Update(LevelCardModel[] levels);
    }
}
