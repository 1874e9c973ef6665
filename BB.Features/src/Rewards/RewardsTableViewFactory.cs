/*
 * Builds reward table views from the game and UI factory given at construction. Create returns a
 * horizontal-flow table laid out by alignment modes. CreateLinear returns a linear table
 * positioned by horizontal and vertical strategies. Sizes and per-type text modes are set through
 * object initializers, so they are assigned only after each view's constructor has run.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Views.RewardsTable;
using BB.Utils;
using Monosyne;
using Monosyne.Layouts.Segments;

namespace BB.Features.Rewards
{
	public class RewardsTableViewFactory : IRewardsTableViewFactory
	{
		private readonly Game _game;
		private readonly IUiFactory _uiFactory;

		public RewardsTableViewFactory(Game game, IUiFactory uiFactory)
		{
			_game = game;
			_uiFactory = uiFactory;
		}


		public IRewardsTableView Create(Size containerSize, Size rewardSize, SegmentAlignMode horizontalRewardsAligningMode, SegmentAlignMode verticalRewardsAligningMode, Dictionary<RewardType, TextModes> textModesSettings)
		{
			var tableView = new HFlowRewardsTableView(_game, _uiFactory)
			                {
				                ContainerSize = containerSize,
				                RewardSize = rewardSize,
				                VerticalRewardsAlignMode = verticalRewardsAligningMode,
				                HorizontalRewardsAlignMode = horizontalRewardsAligningMode,
				                TextModesSettings = textModesSettings,
			                };
			return tableView;
		}
		
		public ILinearRewardsTableView CreateLinear(Size containerSize, Size rewardSize, AbstractStrategy hStrategy, AbstractStrategy vStrategy, Dictionary<RewardType, TextModes> textModesSettings)
		{
			// Unlike Create, the strategies are constructor arguments here rather than settable
			// alignment modes.
			var tableView = new LinearRewardsTableView(_game, _uiFactory, hStrategy, vStrategy)
			                {
				                ContainerSize = containerSize,
				                RewardSize = rewardSize,
				                TextModesSettings = textModesSettings,
			                };
			return tableView;
		}
	}
}
