/*
 * No-op statistics manager and watcher: a session returns the null disposable, so ending it does
 * nothing, and watch or load calls record and send nothing.
 */
using System;
using BB.Features.Chef.Infrastructure;
using Core.Utils;
using EventStream;

namespace BB.Features.Chef.External.NewIngredients.LoadStatistic
{
    internal class ChefCollectIngredientsStatisticsManagerDisabled : IChefCollectIngredientsPopupStatisticsManager,
        IChefCollectIngredientsPopupStatisticsWatcher
    {
        public IDisposable InitSession()
        {
            return Disposable.NullDisposable;
        }

        public void WatchNew(int ingredientId)
        {
        }

        public void MarkAsLoaded(int ingredientId)
        {
        }
    }
}
