/*
 * Keeps one object pool of bundle views per card count, from one to four cards, built through the
 * UI factory. TakeAsync maps the count to a view type, then takes an instance from that type's
 * pool on a background thread. Return detaches a view from its parent and puts it back into the
 * pool for its runtime type. Dispose cancels a shared token so that takes still in flight throw
 * away their results, and then disposes every pool.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using Core;
using Core.Utils;
using Monosyne.Components;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views
{
    internal class PurchaseBundleViewPool : IPurchaseBundleViewPool
    {
        private readonly Dictionary<Type, ObjectPool<IBundleView>> _bundlePools;
        private readonly Dictionary<int, Type> _countViewTypeMap;
        private readonly CancellationTokenSource _disposeTokenSource = new CancellationTokenSource();

        public PurchaseBundleViewPool(IUiFactory uiFactory)
        {
            // Card count to view type; only the keys 1 to 4 exist, so any other count has no entry
            // and the lookup throws KeyNotFoundException.
            _countViewTypeMap = new Dictionary<int, Type> { { 1, typeof(BundleOneCardView) }, { 2, typeof(BundleTwoCardView) }, { 3, typeof(BundleThreeCardView) }, { 4, typeof(BundleFourCardView) } };
            // Each pool creates visible views on demand through the factory and starts with
            // capacity 1.
            _bundlePools = new Dictionary<Type, ObjectPool<IBundleView>>
            {
                { typeof(BundleOneCardView), new ObjectPool<IBundleView>(() => uiFactory.Create<BundleOneCardView>(makeVisible: true), initialCapacity: 1) },
                { typeof(BundleTwoCardView), new ObjectPool<IBundleView>(() => uiFactory.Create<BundleTwoCardView>(makeVisible: true), initialCapacity: 1) },
                { typeof(BundleThreeCardView), new ObjectPool<IBundleView>(() => uiFactory.Create<BundleThreeCardView>(makeVisible: true), initialCapacity: 1) },
                { typeof(BundleFourCardView), new ObjectPool<IBundleView>(() => uiFactory.Create<BundleFourCardView>(makeVisible: true), initialCapacity: 1) }
            };
        }

        public async Task<OperationResult<IBundleView>> TakeAsync(int cardCount)
        {
            // The pool take runs on a background thread under the dispose token.
            OperationResult<IBundleView> result = await AsyncOps.TryOnBackgroundThread(() => _bundlePools[_countViewTypeMap[cardCount]].TakeOne(), _disposeTokenSource.Token);
            // If disposal happened while the take was running, the view just taken is disposed and
            // an empty result is returned, so no caller ends up holding a view from a disposed
            // pool.
            if (result.IsCompleted && _disposeTokenSource.IsCancellationRequested)
            {
                result.Result.Dispose();
                return new OperationResult<IBundleView>();
            }
            return result;
        }

        public void Return(IBundleView bundle)
        {
            // Removal uses Keep mode, so the detached view stays intact for reuse.
            if (bundle.HasParent())
            {
                bundle.RemoveFromParent(ComponentRemoveMode.Keep);
            }
            // The pool is chosen by the view's runtime type, so only the four registered bundle
            // view types can be returned.
            _bundlePools[bundle.GetType()].Return(bundle);
        }

        public void Dispose()
        {
            // Cancels before disposing the pools, so any TakeAsync still in flight sees the
            // cancellation and disposes what it took.
            _disposeTokenSource.Cancel();
            foreach (ObjectPool<IBundleView> pool in _bundlePools.Values)
            {
                pool.Dispose();
            }
        }

        /// <summary>
        /// Calls to this method are compiled only when DEV_BUILD is defined. It throws
        /// ObjectDisposedException once Dispose has cancelled the token.
        /// </summary>
        [Conditional("DEV_BUILD")]
        private void VerifyDispose()
        {
            if(_disposeTokenSource.IsCancellationRequested)
            {
                throw new ObjectDisposedException($"{nameof(PurchaseBundleViewPool)} is already disposed.");
            }
        }
    }
}
