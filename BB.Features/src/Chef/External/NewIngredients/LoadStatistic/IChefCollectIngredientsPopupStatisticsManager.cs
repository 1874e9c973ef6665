/*
 * Load statistics contracts. A watcher starts watching and marks as loaded by ingredient id, and a
 * manager also opens a disposable session.
 */
using System;

namespace BB.Features.Chef.External.NewIngredients.LoadStatistic {
    internal interface IChefCollectIngredientsPopupStatisticsWatcher {
        void WatchNew(int ingredientId);
        void MarkAsLoaded(int ingredientId);
    }

    internal interface IChefCollectIngredientsPopupStatisticsManager : IChefCollectIngredientsPopupStatisticsWatcher {
        IDisposable InitSession();
    }
}
