/*
 * Shows a tooltip that lists a tier's reward views in a linear layout. It keeps the list it was
 * given so that those same views can later be removed from the layout and disposed.
 */
using BB.Assets;
using BB.Features.Views.Components;
using BB.UI;
using BB.UI.Controls;

using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Content;
using System.Collections.Generic;
using Monosyne;
using Monosyne.Components;

namespace BB.Bingo.RoomModules.HorseRace.PreRoundWidget.Views
{
	internal class HorseRacePreRoundTierRewardsTooltipView : OneWayTooltip, IHorseRacePreRoundTierRewardsTooltipView
	{
		private readonly LinearLayoutGroupNode _rewardsLayout;

		/// <summary>
		/// Null until views are added, and null again after ClearRewardViews.
		/// </summary>
		private IReadOnlyList<IHorseRaceTierTooltipRewardView> _itemViews;

		public HorseRacePreRoundTierRewardsTooltipView(
			ContainerNode rootNode,
			IHierarchicContentManager contentManager,
			InputManager inputManager)
			: base(rootNode, contentManager, inputManager)
		{
			_rewardsLayout = rootNode.FindById<LinearLayoutGroupNode>("items_tooltip_container");
		}

		/// <summary>
		/// Set from outside and not read in this class.
		/// </summary>
		public int TierNumber { get; set; }

		protected override Rectangle GetBoundingRect()
		{
			// The whole root's bounding rectangle is used as the tooltip's bounds.
			return _rootNode.BoundingRect;
		}

		/// <summary>
		/// The views are added to the layout in order and kept until ClearRewardViews removes them.
		/// </summary>
		public void AddRewardViews(IReadOnlyList<IHorseRaceTierTooltipRewardView> itemViews)
		{
			// The stored list is replaced, so views from an earlier call are no longer tracked;
			// call ClearRewardViews before adding a new set.
			_itemViews = itemViews;
			foreach (var view in _itemViews)
			{
				_rewardsLayout.AddLayoutElement(view);
			}
		}

		public void ClearRewardViews()
		{
			// The null check makes a second call, or a call before any add, do nothing.
			if (_itemViews != null)
			{
				foreach (var view in _itemViews)
				{
					// Views are removed with Dispose mode, so they cannot be added again
					// afterwards.
					_rewardsLayout.RemoveLayoutElement(view, ComponentRemoveMode.Dispose);
				}
				_itemViews = null;
			}
		}
	}
}
