/*
 * Pick button view for mini games. On top of the base pick item display, it shows the count of
 * extra picks on every "txt_picks" text node, inserts a reward icon for collection items into the
 * "item_placeholder" node, and switches each win-type control's "reward_cont" node to a state
 * named after the first reward id.
 */
using System.Linq;
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.MonosyneExt.Utils;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.MiniGame.Common.Views
{
	internal class MiniGameItemView : PickItemView
	{
		private readonly IRewardViewFactory _rewardViewFactory;
		protected readonly ContainerNode ItemContainer;
		protected readonly AbstractTextRendererNode[] PicksCountTexts;
		
		public MiniGameItemView(IPickButtonView button, IRewardViewFactory rewardViewFactory) : base(button)
		{
			_rewardViewFactory = rewardViewFactory;
			// May be null when the button has no placeholder; SetWinnings checks for that before
			// adding an icon.
			ItemContainer = button.Button.FindById<ContainerNode>("item_placeholder"); 
			PicksCountTexts = button.Button.FindAllById<AbstractTextRendererNode>("txt_picks").ToArray();
		}

		protected override void SetWinnings(PickItemModel model)
		{
			// Returning here also skips base.SetWinnings, so an item with no rewards shows no
			// winnings at all.
			if (model.Rewards.IsNullOrEmpty())
			{
				return;
			}
			
			base.SetWinnings(model);
			
			if (model.Rewards.TryGetValue(PickGameRewardType.ExtraPick, out PickRewardModel extraPickReward))
			{
				PicksCountTexts.ChangeTexts(extraPickReward.DisplayAmount.ToString());
			}
			
			if (model.Rewards.TryGetValue(PickGameRewardType.Collection, out PickRewardModel collectionReward) && ItemContainer != null)
			{
				AssignCollectionItem(collectionReward.Id);
			}
		}

		protected override void SetWinType(PickItemModel model)
		{
			base.SetWinType(model);
			// For example, a first reward id of 3 gives the state "reward_3".
			string itemState = string.Format("reward_{0}", model.GetFirstRewardId());
			foreach (ControlNode targetControlNode in WinTypeControls)
			{
				ControlNode reward = targetControlNode.FindById<ControlNode>("reward_cont");

				if (reward == null)
				{
					// Win-type controls without a "reward_cont" child are skipped rather than
					// failing.
					continue;
				}

				reward.ToStateSafe(itemState);

			}
		}

		private void AssignCollectionItem(int itemId) 
		{
			// The icon is sized to the placeholder's bounding rectangle so it fills the slot.
			var options = new Options
			{
				Id = itemId,
				Size = ItemContainer.BoundingRect.Size()
			};
			IContentView rewardIcon = _rewardViewFactory.Create(RewardType.Item, options);
			ItemContainer.AddChild(rewardIcon);
		}
	}
}
