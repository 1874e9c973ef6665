/*
 * Builds the quest reward panel from a scene resource, placing a rewards table and an optional
 * full-size banner into named placeholders. InitializeComponents resolves the "reward" node first
 * and then finds each placeholder beneath it. WithRewards and WithStyledRewardBanner return the
 * same frame, so calls can be chained. The private helpers push "reward" or "mega" events into the
 * reward node's state machine, either fire-and-forget or as an awaitable task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.Quests.Views;
using BB.Features.Rewards;
using BB.Features.Rewards.Views.RewardsTable;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Layouts.Segments;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Scripting;
using PackageAttributes;
using Size = Monosyne.Size;

namespace BB.Features.Quests.Views
{
	/// <summary>
	/// Resource Scene="builtin/features/quests/quests/reward.object"
	/// </summary>
	[SceneResource("builtin/features/quests/quests", "reward.object")]
	public class QuestRewardsFrame : UiControl, IQuestRewardsFrame, IContentView, IDisposableOwner
	{
		private readonly IRewardsTableViewFactory _rewardsViewFactory;
		
		private ControlNode _reward;
		private ContainerNode _icon_size;
		private ContainerNode _rewards_icons_ph;
		private ContainerNode _ph_fullsize;
		
		public QuestRewardsFrame(
			ContainerNode rootNode, IHierarchicContentManager contentManager,
			IRewardsTableViewFactory rewardsViewFactory)
			: base(rootNode, contentManager)
		{
			_rewardsViewFactory = rewardsViewFactory;
		}
		
		/// <summary>
		/// Measured from the banner placeholder, so it can only be read after InitializeComponents
		/// has assigned _ph_fullsize.
		/// </summary>
		public Size StyledRewardBannerSize => _ph_fullsize.BoundingRect.Size();
		
		public IQuestRewardsFrame WithBackgroundStyle(RewardsFrameBackgoundStyle style)
		{
			return this;
		}
		
		public IQuestRewardsFrame WithRewards(RewardModel[] rewards)
		{
			// The table takes the placeholder's size as its area and the icon_size node's size for
			// each icon, and is centered on both axes.
			var rewardsView = _rewardsViewFactory.Create(
				_rewards_icons_ph.BoundingRect.Size(),
				_icon_size.BoundingRect.Size(),
				SegmentAlignMode.Center,
				SegmentAlignMode.Center,
				_rewardsTextModesSettings);
			
			rewardsView.AddRewards(rewards, RewardDestination.QuestV2);
			
			// Each call attaches a new table without removing earlier children, so calling this
			// twice leaves two tables in the placeholder.
			_rewards_icons_ph.AddChild(rewardsView);
			
			return this;
		}
		
		public IQuestRewardsFrame WithStyledRewardBanner(IContentView view)
		{
			_ph_fullsize.AddChild(view);
			return this;
		}
		
		/// <summary>
		/// Only these four coin and credit reward types are mapped to short_num; the factory
		/// receives no entry for any other reward type.
		/// </summary>
		private readonly Dictionary<RewardType, TextModes> _rewardsTextModesSettings =
			new Dictionary<RewardType, TextModes>
			{
				[RewardType.Coins] = TextModes.short_num,
				[RewardType.DailyCoins] = TextModes.short_num,
				[RewardType.Credits] = TextModes.short_num,
				[RewardType.DailyCredits] = TextModes.short_num
			};
		
		private void Reward_Reward()
		{
			_reward.StateMachine.SendEvent("reward");
		}
		
		/// <summary>
		/// Same event as Reward_Reward, but returns the task from SendEventAsync so a caller can
		/// await it.
		/// </summary>
		private Task Reward_Reward_Async()
		{
			return SendEventAsync(_reward, "reward");
		}
		
		private void Reward_Mega()
		{
			_reward.StateMachine.SendEvent("mega");
		}
		
		private Task Reward_Mega_Async()
		{
			return SendEventAsync(_reward, "mega");
		}
		
		protected override void InitializeComponents()
		{
			_reward = this._rootNode.FindById<ControlNode>("reward");
			// The placeholders are searched for under _reward rather than the root, so _reward
			// must be resolved first.
			_icon_size = this._reward.FindById<ContainerNode>("icon_size");
			_rewards_icons_ph = this._reward.FindById<ContainerNode>("rewards_icons_ph");
			_ph_fullsize = this._reward.FindById<ContainerNode>("ph_fullsize");
			
			// Called only after every field is assigned.
			base.InitializeComponents();
		}
	}
}
