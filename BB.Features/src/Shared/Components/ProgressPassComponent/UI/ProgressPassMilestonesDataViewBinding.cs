/*
 * Binds milestone data items to pooled presenters for the scrolling milestone table. Each
 * ProgressPassMilestone maps to a ProgressPassMilestonePresenter, and presenters come from an
 * object pool. When the pool needs a new one, it builds a new view from the view factory and wraps
 * it in a presenter.
 */
using System;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Factories;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Views;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;
using BB.UI.ModelView;
using Core.Utils;

namespace BB.Features.Shared.Components.ProgressPassComponent.UI
{
    internal class ProgressPassMilestonesDataViewBinding : DataViewBinding, IProgressPassMilestonesDataViewBinding
    {
        /// <summary>
        /// Initial capacity handed to the presenter pool.
        /// </summary>
        private const int MilestonesInitialCapacity = 6;

        public ProgressPassMilestonesDataViewBinding(
            IProgressPassMilestoneViewFactory viewFactory,
            Func<IProgressPassMilestoneView, ProgressPassMilestonePresenter> progressPassMilestoneCardPresenterFactory) : base(
            CreateScrollItemCache(viewFactory, progressPassMilestoneCardPresenterFactory))
        {
            Bind<ProgressPassMilestone, ProgressPassMilestonePresenter>();
        }

        /// <summary>
        /// Must be static because it is called in the base constructor's argument list, where
        /// instance members cannot be used.
        /// </summary>
        private static IScrollItemCache CreateScrollItemCache(
            IProgressPassMilestoneViewFactory viewFactory,
            Func<IProgressPassMilestoneView, ProgressPassMilestonePresenter> progressPassMilestonePresenterFactory)
        {
            var cache = new PooledScrollItemCache();
            cache.RegisterPool<ProgressPassMilestonePresenter>(new ObjectPool<Monosyne.MVC.IScrollItem>(() =>
                progressPassMilestonePresenterFactory(viewFactory.CreateProgressPassMilestoneView()), MilestonesInitialCapacity));
            return cache;
        }
    }
}
