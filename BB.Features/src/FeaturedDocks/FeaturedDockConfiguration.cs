/*
 * Builds a trimmed snapshot of one dock from the supplied items and tabs. It keeps at most five
 * tabs, six pages per tab, and four collapsed slots that regular items share with up to two top
 * items. It then looks up the seasonal and bonus tabs by their configured ids and picks the active
 * tab. Equality and hashing look only at the three item and tab arrays. The remaining methods read
 * or change the lock state of the held Item objects in place, so every holder of those items sees
 * the changes.
 */
using System;
using System.Linq;
using BB.Features.FeaturedDocks.Models;
using BB.Utils;

namespace BB.Features.FeaturedDocks
{
	public class FeaturedDockConfiguration : IEquatable<FeaturedDockConfiguration>
	{
		private readonly Item[] _collapsedTopItems;
		private readonly Item[] _collapsedItems;
		private readonly Tab[] _tabs;
		private readonly Tab _activeTab;
		private readonly int _newCities;
		private readonly Tab _seasonalTab;
		private readonly Tab _bonusTab;

		public FeaturedDockConfiguration(Item[] collapsedTopItems, Item[] collapsedItems, Tab[] tabs,
			IFeaturedDocksSettings settings)
		{
			// Only the first five tabs survive, and every later lookup searches just these. A
			// seasonal, bonus or active match that sits only in a dropped tab therefore gives null
			// or the fallback tab.
			_tabs = tabs.Take(5).ToArray();

			foreach (var tab in _tabs)
			{
				// This writes back into each Tab object, so the caller's tabs also lose every page
				// after the sixth.
				tab.Pages           = tab.Pages.Take(6).ToArray();
			}

			// The result is null when no kept tab has this id. If several tabs share the id, the
			// earliest one wins.
			_seasonalTab = _tabs.FirstOrDefault(t => t.Id == settings.SeasonalTabId);

			_bonusTab = _tabs.FirstOrDefault(t => t.Id == settings.BonusTabId);

			// Max amount of collapsed items can be 4. Need to figure out how many items we can grab from Collapsed Top Items.

			int count;

			// Worked example: 7 collapsed and 3 top items gives count 4 and top 2, then 4 - 2 = 2
			// regular items. With 3 collapsed and 2 top items 1 is subtracted, so 2 are kept with
			// the 2 top items.
			count = Math.Min(collapsedItems.Length, 4);
			// Top items are capped at two and keep their slots; only the regular items shrink to
			// fit the total of four.
			var topItemsCount = Math.Min(collapsedTopItems.Length, 2);

			var substract = 0;

			if (count + topItemsCount > 4)
			{
				substract += count + topItemsCount - 4;
			}

			count -= substract;

			_collapsedItems     = collapsedItems.Take(count).ToArray();
			_collapsedTopItems = collapsedTopItems.Take(topItemsCount).ToArray();

			// This must run after _tabs and _collapsedItems are assigned, because GetActiveTab
			// reads both.
			_activeTab = GetActiveTab();
		}

		public bool IsCollapsedTopItemsEnabled => !CollapsedTopItems.IsNullOrEmpty();

		public Item[] CollapsedTopItems => _collapsedTopItems;

		public Item[] CollapsedItems => _collapsedItems;

		public Tab[] Tabs => _tabs;

		public Tab ActiveTab => _activeTab;

		public Tab SeasonalTab => _seasonalTab;

		public Tab BonusTab => _bonusTab;

		public int NewCities => _newCities;

		#region Private methods

		/// <summary>
		/// Returns the first tab whose pages hold an item with the same Id as the first regular
		/// collapsed item. With no collapsed items or no match, it falls back to the first tab, so
		/// at least one tab is required.
		/// </summary>
		private Tab GetActiveTab()
		{
			var firstCollapsedTopItem = _collapsedItems.FirstOrDefault();

			if (firstCollapsedTopItem != null)
			{
				var topItemId = firstCollapsedTopItem.Id;

				foreach (var tab in _tabs)
				{
					foreach (var page in tab.Pages)
					{
						foreach (var pageItem in page.Items)
						{
							if (pageItem.Id == topItemId)
							{
								return tab;
							}
						}
					}
				}
			}

			return _tabs[0];
		}

		#endregion

		#region Equality members
		public bool Equals(FeaturedDockConfiguration other)
		{
			if (other == null)
				return false;

			if (ReferenceEquals(this, other))
				return true;

			// Compares the arrays element by element and counts two nulls as equal. The active,
			// seasonal and bonus tabs and NewCities do not take part.
			return
				(_collapsedTopItems == null && other._collapsedTopItems == null ||
				_collapsedTopItems != null && other._collapsedTopItems != null &&
				_collapsedTopItems.SequenceEqual(other._collapsedTopItems)) &&
				(_collapsedItems == null && other._collapsedItems == null ||
				_collapsedItems != null && other._collapsedItems != null &&
				_collapsedItems.SequenceEqual(other._collapsedItems)) &&
				(_tabs == null && other._tabs == null ||
				_tabs != null && other._tabs != null &&
				_tabs.SequenceEqual(other._tabs));
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Mixes the same three arrays that Equals compares, so equal configurations hash
				// alike. unchecked lets the multiplication by 397 wrap instead of throwing.
				var hashCode = GetArrayHashCode(_collapsedTopItems);
				hashCode = (hashCode * 397) ^ GetArrayHashCode(_collapsedItems);
				hashCode = (hashCode * 397) ^ GetArrayHashCode(_tabs);
				return hashCode;
			}
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;

			if (ReferenceEquals(this, obj))
				return true;

			// This is an exact type match, so an instance of a derived type never equals a base
			// instance here.
			if (obj.GetType() != GetType())
				return false;

			var other = (FeaturedDockConfiguration)obj;

			return Equals(other);
		}

		/// <summary>
		/// Item and Tab arrays arrive here through array covariance. A null or empty sequence
		/// hashes to 0, and element order changes the result.
		/// </summary>
		private static int GetArrayHashCode(System.Collections.Generic.IEnumerable<object> items)
		{
			unchecked
			{
				var hash = 0;

				if (items != null)
				{
					foreach (var o in items)
					{
						hash = (hash * 397) ^ o.GetHashCode();
					}
				}

				return hash;
			}
		}
		#endregion
		
		public bool HasCollapsedItemsByState(ItemLockState state)
		{
			return CollapsedItems.Any(x => x.LockState == state);
		}

		public bool HasExpandedBonusItemsByState(ItemLockState state)
		{
			if (BonusTab != null)
			{
				return BonusTab.Pages
					.SelectMany(p => p.Items)
					.Any(i => i.LockState == state);
			}

			return false;
		}

		public void SetCollapsedItemsState(ItemLockState state)
		{
			// Mutates the shared Item objects rather than copies of them.
			CollapsedItems.ForEach(x => { x.LockState = state; });
		}

		public void SetBonusTabItemsState(ItemLockState state)
		{
			// There is no null check here, unlike in HasExpandedBonusItemsByState, so a bonus tab
			// must be present.
			BonusTab.Pages
				.SelectMany(p => p.Items)
				.ForEach(x => { x.LockState = state; });
		}

		public void TrySetCollapsedTopItemState(ItemType type, ItemLockState state)
		{
			// Only the first top item of the given type changes; if no item matches, nothing
			// happens.
			var item = CollapsedTopItems?.FirstOrDefault(i => i.Type == type);

			if (item != null)
			{
				item.LockState = state;
			}
		}
	}
}
