/*
 * Turns a featured dock DTO into a Dock model for the bingo or slots layout. Each tab DTO is
 * converted and then filled with pages, either one Page per delivered page (bingo) or regrouped
 * into pages of six items (slots). Tabs that end up with no pages are dropped, except that the
 * bingo dock keeps the seasonal tab from settings. Items go through the item model factory, and
 * results whose task has not completed are skipped. Regular and collapsed items are then filtered
 * to visible ones and sorted by descending sort index. Collapsed top items keep factory order,
 * with no visibility filter and no sort.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.City;
using BB.Features.FeaturedDocks.Converters;
using BB.Features.FeaturedDocks.Dtos;
using BB.Features.FeaturedDocks.Models;
using BB.Utils;

namespace BB.Features.FeaturedDocks
{
	internal class FeaturedDocksModelBuilder : IFeaturedDockModelBuilder
	{
		private readonly IFeaturedDocksItemModelFactory _itemModelFactory;
		private readonly IFeaturedDocksConverter _featuredDocksConverter;
		private readonly IFeaturedDocksSettings _settings;
		private readonly ICityMapper _cityMapper;

		public FeaturedDocksModelBuilder(IFeaturedDocksItemModelFactory itemModelFactory, IFeaturedDocksConverter featuredDocksConverter, IFeaturedDocksSettings settings, ICityMapper cityMapper)
		{
			_itemModelFactory = itemModelFactory;
			_featuredDocksConverter = featuredDocksConverter;
			_settings = settings;
			_cityMapper = cityMapper;
		}

		/// <summary>
		/// Tabs keep their delivered page layout here. Collapsed items are built as dock items and
		/// ordered by CollapsedSortIndex.
		/// </summary>
		public Dock GetBingoDock(FeaturedDockDto dto)
		{
			var tabList = new List<Tab>();
			foreach (var tabDto in dto.tabs)
			{
				// The seasonal tab is added even when it has no pages. Every other tab needs at
				// least one page.
				if (tabDto.id == _settings.SeasonalTabId)
				{
					tabList.Add(CreateTab(tabDto, false));
				}
				else
				{
					var tab = CreateTab(tabDto, false);
					if (tab.HasPages)
					{
						tabList.Add(tab);
					}
				}
			}
			
			return new Dock
			{
				Tabs = tabList.ToArray(),
				CollapsedTopItems = CreateTopItems(dto.collapsed_dock.top_items),
				CollapsedItems = CreateItems(dto.collapsed_dock.items, item => item.CollapsedSortIndex, true)
			};
		}

		/// <summary>
		/// Same collapsed sections as the bingo dock, but the tabs use grouped pages and no tab is
		/// exempt from the empty-tab filter.
		/// </summary>
		public Dock GetSlotsDock(FeaturedDockDto dto)
		{
			return new Dock
			{
				Tabs = CreateTabs(dto.tabs, true),
				CollapsedTopItems = CreateTopItems(dto.collapsed_dock.top_items),
				CollapsedItems = CreateItems(dto.collapsed_dock.items, item => item.CollapsedSortIndex, true)
			};
		}

		private Tab[] CreateTabs(TabDto[] tabDtos, bool withGroupedPages)
		{
			var list = new List<Tab>(tabDtos.Length);
			foreach (var tabDto in tabDtos)
			{
				var tab = CreateTab(tabDto, withGroupedPages);
				if (tab.HasPages)
				{
					list.Add(tab);
				}
			}

			return list.ToArray();
		}

		private Tab CreateTab(TabDto tabDto, bool withGroupedPages = false)
		{
			var tab = _featuredDocksConverter.ConvertToTab(tabDto);
			// The fixed page size of 6 applies only to the grouped layout.
			tab.Pages = withGroupedPages ? CreateGroupedPages(tabDto, 6) : CreatePages(tabDto);
			return tab;
		}

		/// <summary>
		/// Flattens the items of every page into one list, skipping pages whose item array is null.
		/// It then rewrites each item DTO in place, mapping its id through the city mapper and
		/// forcing card_size to 1, so the incoming DTO objects keep these changes.
		/// </summary>
		private Page[] CreateGroupedPages(TabDto tabDto, int maxSize)
		{
			var allItems = new List<ItemDto>();
			foreach (var page in tabDto.pages)
			{
				if (page.items != null)
				{
					allItems.AddRange(page.items);
				}
			}

			allItems.ForEach(item =>
			{
				item.id = _cityMapper.MapIncomingId(item.id);
				item.data.card_size = 1;
			});

			var allItemModels = CreateItems(allItems.ToArray(), item => item.SortIndex);
			// SeparateItems is lazy, so ToArray is what actually produces the pages.
			return SeparateItems(allItemModels, maxSize).ToArray();
		}

		/// <summary>
		/// Cuts the sorted items into consecutive pages of maxSize, numbering them from 1. For
		/// example, 14 items with maxSize 6 give pages 1, 2 and 3 holding 6, 6 and 2 items. An
		/// empty input yields no pages.
		/// </summary>
		private IEnumerable<Page> SeparateItems(Item[] data, int maxSize)
		{
			var currentGroup = new List<Item>(maxSize);
			var pageId = 0;

			foreach (var item in data)
			{
				currentGroup.Add(item);

				if (currentGroup.Count == maxSize)
				{
					yield return new Page
					{
						Id = ++pageId,
						Items = currentGroup.ToArray(),
					};
					currentGroup = new List<Item>(maxSize);
				}
			}

			if (currentGroup.Any())
			{
				yield return new Page
				{
					Id = ++pageId,
					Items = currentGroup.ToArray(),
				};
			}
		}

		/// <summary>
		/// Each page Id is the index of its page DTO, so ids start at 0. Pages with no visible
		/// items are dropped, which leaves gaps. For example, if page 1 is empty, the ids are 0 and
		/// 2.
		/// </summary>
		private Page[] CreatePages(TabDto tabDto)
		{
			var pageDtos = tabDto.pages;

			var pageList = new List<Page>(pageDtos.Length);
			for (var index = 0; index < pageDtos.Length; index++)
			{
				var page = new Page {Id = index};
				page.Items = CreateItems(pageDtos[index].items, item => item.SortIndex);
				if (page.Items.Length != 0)
				{
					pageList.Add(page);
				}
			}

			return pageList.ToArray();
		}

		/// <summary>
		/// A null DTO array gives an empty result. isDock is passed straight to the factory.
		/// OrderByDescending is stable, so items with equal sort values keep factory order.
		/// </summary>
		private Item[] CreateItems(ItemDto[] itemDtos, System.Func<Item, int> sortFunc, bool isDock = false)
		{
			var list = new List<Item>();
			if (itemDtos != null)
			{
				lock (itemDtos.SyncRoot)
				{
					foreach (var itemDto in itemDtos)
					{
						var result = _itemModelFactory.Create(itemDto, isDock);
						if (result.IsCompleted)
						{
							list.Add(result.Result);
						}
					}
				}
			}

			var visibleItems = list.Where(i => i.IsVisible);
			var sortedItems = visibleItems.OrderByDescending(sortFunc);
			return sortedItems.ToArray();
		}

		/// <summary>
		/// Top items are always created as dock items. Unlike CreateItems, invisible items are kept
		/// and the order is not changed.
		/// </summary>
		private Item[] CreateTopItems(ItemDto[] topItemDtos)
		{
			var list = new List<Item>();
			if (topItemDtos != null)
			{
				lock (topItemDtos.SyncRoot)
				{
					foreach (var topItemDto in topItemDtos)
					{
						var result = _itemModelFactory.Create(topItemDto, true);
						if (result.IsCompleted)
						{
							list.Add(result.Result);
						}
					}
				}
			}

			return list.ToArray();
		}
	}
}
