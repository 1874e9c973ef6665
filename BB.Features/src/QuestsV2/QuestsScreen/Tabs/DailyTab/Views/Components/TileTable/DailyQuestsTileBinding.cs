/*
 * Binds daily tile view models to scroll items and reuses presenters. Items handed back through
 * CacheItemContext go onto a stack for their view id. CreateItemContext pops a cached presenter
 * with the matching ViewId, or creates a new one through the factory, and then sets its data.
 * Initialize, Deinitialize and Dispose act only on cached items, not on items currently in use.
 */
using System;
using System.Collections.Generic;
using BB.Features.QuestsV2.QuestsScreen.Models;
using BB.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;

namespace BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views.Components.TileTable
{
	internal class DailyQuestsTileBinding : IDailyQuestsTileBinding, IDataViewBinding, IDisposable
	{
		public event Action<IScrollItem, Size> ItemSizeChanged = delegate(IScrollItem a, Size b) { };

		private readonly Func<QuestTileAssetModel, IDailyQuestTilePresenter> _tilePresenterFactory;

		/// <summary>
		/// Keyed by ViewId, so a tile only reuses a presenter built for the same skin and tile
		/// type.
		/// </summary>
		private readonly Dictionary<string, Stack<IScrollItem>> _cache;

		public DailyQuestsTileBinding(Func<QuestTileAssetModel, IDailyQuestTilePresenter> tilePresenterFactory)
		{
			_tilePresenterFactory = tilePresenterFactory;
			_cache = new Dictionary<string, Stack<IScrollItem>>();
		}

		public IDailyQuestTilePresenter CreateTile(QuestTileAssetModel assetModel)
		{
			return _tilePresenterFactory(assetModel);
		}

		public void Dispose()
		{
			foreach (var pair in _cache)
			{
				pair.Value.ForEach(v => v.Dispose());
			}
		}

		public ScrollItemContext CreateItemContext(Index index, object data)
		{
			if (!(data is DailyQuestTileViewModel tileViewModel))
			{
				// Data that is not a tile view model gets an empty context.
				return new ScrollItemContext();
			}

			var tileAssetModel = tileViewModel.TileAssetModel;
			var item = GetItemContextFromCache(tileAssetModel.ViewId) ?? CreateTile(tileAssetModel);
			var context = new ScrollItemContext(index, item);
			SetData(index, context.ScrollItem, data);
			return context;
		}

		public bool SetData(Index index, IScrollItem item, object data, int role = 0)
		{
			if (!(item is IDailyQuestTilePresenter presenter) || !(data is DailyQuestTileViewModel model))
			{
				return false;
			}

			presenter.SetData(model);
			return true;
		}

		public void CacheItemContext(ScrollItemContext context)
		{
			if (!(context.ScrollItem is IDailyQuestTilePresenter presenter))
			{
				return;
			}

			var id = presenter.ViewId;
			context.SetOrder(0);
			if (!_cache.ContainsKey(id))
			{
				_cache.Add(id, new Stack<IScrollItem>());
			}

			// A presenter handed back more than once is pushed again each time, and stays on the
			// stack until it is popped for reuse.
			_cache[id].Push(presenter);
		}

		public Size SizeHint(Index index, Type viewType)
		{
			return Size.Empty;
		}

		public void Initialize()
		{
			foreach (var pair in _cache)
			{
				pair.Value.ForEach(scrollItem => { scrollItem.Views.ForEach(v => v.Initialize()); });
			}
		}

		public void Deinitialize()
		{
			foreach (var pair in _cache)
			{
				pair.Value.ForEach(scrollItem => { scrollItem.Views.ForEach(v => v.Deinitialize()); });
			}
		}

		private IScrollItem GetItemContextFromCache(string asset)
		{
			IScrollItem item = null;
			// A missing key and an empty stack both give null, which makes the caller create a new
			// presenter.
			if (_cache.TryGetValue(asset, out var stack) && stack.Count > 0)
			{
				item = stack.Pop();
			}

			return item;
		}
	}
}
