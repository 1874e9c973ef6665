/*
 * Keeps reusable bundle views for 1 to 4 cards, keyed by card count. The first TakeAsync loads all
 * four views together through CreateAllOrDisposeAsync and seeds one pool per count; later takes
 * hand out views from those pools. Return detaches a view from its parent and puts it back into
 * the pool for its card count. Dispose cancels any load still running and disposes every pool.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.Bingo90.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views;
using BB.Utils;
using BB.UnitOfWork;
using Core;
using Core.Utils;
using Monosyne.Scene.V3;
using Monosyne.Components;

namespace BB.Bingo.RoomBasis.Bingo90.Bff
{
	internal class Bingo90PurchaseBundleViewPool : IPurchaseBundleViewPool
	{
		private readonly IBingo90ViewsFactory _bingo90ViewsFactory;
		private readonly Dictionary<int, ObjectPool<IBundleView>> _bundlePools = new Dictionary<int, ObjectPool<IBundleView>>();
		/// <summary>
		/// Maps each concrete view type back to its card count so Return can find the right pool.
		/// </summary>
		private readonly Dictionary<Type, int> _viewTypeToCardCountMap;
		private readonly CancellationTokenSource _disposeTokenSource = new CancellationTokenSource();

		public Bingo90PurchaseBundleViewPool(IBingo90ViewsFactory bingo90ViewsFactory)
		{
			_bingo90ViewsFactory = bingo90ViewsFactory;

			_viewTypeToCardCountMap = new Dictionary<Type, int>
			{
				{typeof(BundleOneCardView), 1},
				{typeof(BundleTwoCardView), 2},
				{typeof(BundleThreeCardView), 3},
				{typeof(BundleFourCardView), 4},
			};
		}

		public async Task<OperationResult<IBundleView>> TakeAsync(int cardCount)
		{
			// Loading happens on the first take; if that load is cancelled, the pools stay empty
			// and the lookup below throws.
			if (!_bundlePools.Any())
			{
				await LoadPurchaseBundleViewsAsync(_disposeTokenSource.Token);
			}

			if (_bundlePools.TryGetValue(cardCount, out var pool))
			{
				return new OperationResult<IBundleView>(pool.TakeOne());
			}

			// Reached for a count outside 1 to 4 or after a cancelled load; for example,
			// TakeAsync(5) throws.
			throw new InvalidOperationException($"Bundle view for Cards_{cardCount} wasn't downloaded");
		}

		public void Return(IBundleView bundle)
		{
			if (bundle.HasParent())
			{
				bundle.RemoveFromParent();
			}

			// A view type not in the map makes the dictionary indexer throw KeyNotFoundException.
			var cardCount = _viewTypeToCardCountMap[bundle.GetType()];
			_bundlePools[cardCount].Return(bundle);
		}

		public void Dispose()
		{
			_disposeTokenSource.Cancel();

			foreach (var bundlePool in _bundlePools.Values)
			{
				bundlePool.Dispose();
			}
		}

		private async Task LoadPurchaseBundleViewsAsync(CancellationToken token)
		{
			var createBundleViewsOperation = await TransactionsFacade.CreateAllOrDisposeAsync(
				() => _bingo90ViewsFactory.CreateBundleOneCardViewAsync(token),
				() => _bingo90ViewsFactory.CreateBundleTwoCardViewAsync(token),
				() => _bingo90ViewsFactory.CreateBundleThreeCardViewAsync(token),
				() => _bingo90ViewsFactory.CreateBundleFourCardViewAsync(token),
				token
			);

			// On cancellation nothing is added to _bundlePools.
			if (createBundleViewsOperation.IsCancelled)
			{
				return;
			}

			_bundlePools[1] = new ObjectPool<IBundleView>(() => createBundleViewsOperation.Result.Item1, 1);
			_bundlePools[2] = new ObjectPool<IBundleView>(() => createBundleViewsOperation.Result.Item2, 1);
			_bundlePools[3] = new ObjectPool<IBundleView>(() => createBundleViewsOperation.Result.Item3, 1);
			_bundlePools[4] = new ObjectPool<IBundleView>(() => createBundleViewsOperation.Result.Item4, 1);
		}

		/// <summary>
		/// Calls to this method are kept only in builds that define DEV_BUILD; it throws once
		/// Dispose has cancelled the token.
		/// </summary>
		[Conditional("DEV_BUILD")]
		private void VerifyDispose()
		{
			if (_disposeTokenSource.IsCancellationRequested)
			{
				throw new ObjectDisposedException("PurchaseBundleViewPool is already disposed.");
			}
		}
	}
}
