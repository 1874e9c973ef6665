/*
 * Fluent setup for a table binding. Each Add pairs a view-model type with a view type, registers a
 * pool that makes views of that type, and binds the two types. Build returns the single
 * DataViewBinding backed by the pooled cache, so Adds made after Build still affect it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Core.Utils;
using Monosyne.MVC;

namespace BB.UI.ModelView
{
    public class TableNodeBindingBuilder
    {
        private readonly PooledScrollItemCache _cache;
        private readonly DataViewBinding _binding;
        private bool _bindingWasAdded;

        public TableNodeBindingBuilder()
        {
            _cache = new PooledScrollItemCache();
            _binding = new DataViewBinding(_cache);
        }

        public TableNodeBindingBuilder Add<TViewModel, TView>(Func<IScrollItem> factory, int initialCapacity = 0)
            where TView : IDataView<TViewModel>
        {
            // Views come only from this pool, since no view factory is registered with the
            // binding.
            var pool = new ObjectPool<IScrollItem>(factory, initialCapacity);
            _cache.RegisterPool<TView>(pool);
            // Adding the same TViewModel twice throws here, after the pool has been registered.
            // Adding a second model for the same TView keeps the first pool.
            _binding.Bind<TViewModel, TView>();

            _bindingWasAdded = true;
            return this;
        }

        public TableNodeBindingBuilder Add<TViewModel, TView>(Func<IScrollItem> factory,
            IReadOnlyList<IScrollItem> initialViews) where TView : IDataView<TViewModel>
        {
            var viewsQueue = new Queue<IScrollItem>(initialViews);
            // Hands out the supplied views first, in order, then falls back to factory; the
            // capacity equals the number of supplied views.
            return this.Add<TViewModel, TView>(() => viewsQueue.Count > 0 ? viewsQueue.Dequeue() : factory(),
                initialViews.Count);
        }

        public IDataViewBinding Build()
        {
            return _binding;
        }

        [Conditional("DEV_BUILD")]
        private void ValidateBindingAdded()
        {
            if (!_bindingWasAdded)
                throw new System.InvalidOperationException(
                    "Trying to build empty binding (need to call Add() at least once)");
        }
    }
}
