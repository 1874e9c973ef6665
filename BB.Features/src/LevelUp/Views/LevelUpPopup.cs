/*
 * Drives the level-up popup. The constructor looks up the named nodes under the root, builds
 * per-reward tables for text labels and fly start positions, hooks the reward-state events and the
 * collect button, and loads a config. Callers then set the levels, register fly views and star
 * views, and await the show, reward-count, chest and hide animations, each of which is a state
 * change on a component holder. RewardShown fires when the reward_states container raises one of
 * five named events, and CollectClicked reports whether the share box was checked. Disposing
 * removes and disposes every registered fly view and stars view before base cleanup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.LevelUp.Models;
using BB.Features.OneReward;
using BB.Features.Utils.Showing.Views;
using BB.Features.VisitAnimator.View;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using BB.MonosyneExt;

namespace BB.Features.LevelUp.Views
{
	internal class LevelUpPopup : Popup<LevelUpPopupResult>, ILevelUpPopup
	{
		public LevelUpPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IOneRewardTierViewFactory oneRewardTierViewFactory) : base(rootNode, contentManager)
		{
			_level = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_next_level");
			_previousLevel = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_previous_level");
			_popup = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");
			_collectButtonHolder = rootNode.FindByIdAndVerify<IControlComponentHolder>("btnCtrl");
			_rewardsHolder = rootNode.FindByIdAndVerify<IControlComponentHolder>(RewardsNodeId);
			_shareCheckBoxHolder = rootNode.FindByIdAndVerify<IControlComponentHolder>("share_container");
			_chestAnimationHolder = rootNode.FindByIdAndVerify<IControlComponentHolder>("chests_anim");
			_sounds = rootNode.FindByIdAndVerify<IControlComponentHolder>("sounds");
			_shareCheckBox = rootNode.FindByIdAndVerify<CheckBoxNode>("cb_share");
			
			// Chests gets a text label but no fly-from node, so RewardFlyFromNodes has four keys
			// and indexing it with Chests throws KeyNotFoundException.
			_rewardTextNodes = MapRewardsToTextNodes();
			RewardFlyFromNodes = MapRewardsToFlyFromNodes();
			
			_rewardViews = new Dictionary<LevelUpPopupReward, IReadOnlyList<IFlyView>>();
			_starsViews = new Dictionary<LevelUpPopupReward, ILevelUpPopupWidgetStarsView>();
			
			AddRewardsEventHandlers();
			Config = LoadConfig<LevelUpPopupConfig>("config");

			// Attaches the click handler and puts the tier icon built by the factory into the
			// ph_trs placeholder, scaled with StretchMode.Fit.
			rootNode.FindByIdAndVerify<AbstractButtonNode>("btn").Clicked += OnButtonClicked;
			rootNode.FindByIdAndVerify<ContainerNode>("ph_trs").AddWithScaling(oneRewardTierViewFactory.CreateIconView(), StretchMode.Fit);
			IgnoreBackButton();
		}
			
		/// <summary>
		/// Both events start with an empty handler, so Invoke needs no null check even when nobody
		/// has subscribed.
		/// </summary>
		public event Action<ILevelUpPopup, LevelUpPopupReward> RewardShown = (_, __) => { };

		public event Action<ILevelUpPopup, LevelUpPopupResult> CollectClicked = (_, __) => { };

		public LevelUpPopupConfig Config { get; }

		public IReadOnlyDictionary<LevelUpPopupReward, ContainerNode> RewardFlyFromNodes { get; }

		public IReadOnlyDictionary<LevelUpPopupReward, IReadOnlyList<IFlyView>> RewardViews => _rewardViews;

		public IReadOnlyDictionary<LevelUpPopupReward, ILevelUpPopupWidgetStarsView> StarsViews => _starsViews;

		/// <summary>
		/// Always 3, the length of RewardsWithStars.
		/// </summary>
		public int RewardsWithStarsCount => RewardsWithStars.Length;

		public Task ShowAsync() => _popup.ToStateAsync("show");

		public Task HideAsync() => _popup.ToStateAsync("hide");

		public void SetLevels(LevelUpPopupLevelsModel levels)
		{
			_level.SetText(levels.Current.ToString());
			_previousLevel.SetText(levels.Previous.ToString());
		}
		
		public void ShowChests()
		{
			_rewardsHolder.ToState("withChest");
		}
		
		public Task AnimateChestsAsync()
		{
			return _chestAnimationHolder.ToStateAsync("anim");
		}
		
		public Task HideCollectButtonAsync()
		{
			return _collectButtonHolder.ToStateAsync("btnHide");
		}

		/// <summary>
		/// Counts the label for key up from 0 to value over Config.labelAnimationDuration with
		/// linear interpolation, and formats each step with ToCommaSeparatedString. For example,
		/// with value 2000, halfway through the duration the label shows about 1000. A key without
		/// a mapped label throws KeyNotFoundException.
		/// </summary>
		public Task ShowRewardAsync(LevelUpPopupReward key, long value)
		{
			var labelAction = new AnimateTextLabelLongValueAction(
				_rewardTextNodes[key],
				0, value,
				Config.labelAnimationDuration,
				MathHelper.LinearLongInterpolationDelegate,
				v => v.ToCommaSeparatedString());
			
			return labelAction.StartActionAsync(_rootNode.GetFramePulse());
		}

		/// <summary>
		/// Uses Dictionary.Add, so a second call throws ArgumentException on the duplicate keys.
		/// Chests never gets an entry here, and OnDispose disposes these lists.
		/// </summary>
		public void SetRewardViews(
			IReadOnlyList<IFlyView> coins, 
			IReadOnlyList<IFlyView> credits, 
			IReadOnlyList<IFlyView> powerups, 
			IReadOnlyList<IFlyView> statusPoints)
		{
			_rewardViews.Add(LevelUpPopupReward.Coins, coins);
			_rewardViews.Add(LevelUpPopupReward.Credits, credits);
			_rewardViews.Add(LevelUpPopupReward.Powerups, powerups);
			_rewardViews.Add(LevelUpPopupReward.StatusPoints, statusPoints);
		}
		
		/// <summary>
		/// Pairs stars[i] with RewardsWithStars[i]: stars[0] goes to Coins, stars[1] to Credits and
		/// stars[2] to Powerups. The list needs at least three items or the indexing throws, items
		/// after the third are ignored, and a second call throws on duplicate keys.
		/// </summary>
		public void SetStarsViews(IReadOnlyList<ILevelUpPopupWidgetStarsView> stars)
		{
			for (var i = 0; i < RewardsWithStarsCount; i++)
			{
				_starsViews.Add(RewardsWithStars[i], stars[i]);
			}
		}
		
		public void HideShareCheckBox()
		{
			_shareCheckBoxHolder.ToState("hide");
		}

		/// <summary>
		/// Waits Config.popupCloseDelay on the root's frame pulse.
		/// </summary>
		public Task WaitCloseDelayAsync() => GameTimer.Wait(Config.popupCloseDelay, _rootNode.GetFramePulse());

		/// <summary>
		/// Each view is detached from its parent before it is disposed, and base cleanup runs last.
		/// </summary>
		protected override void OnDispose()
		{
			foreach (var view in _rewardViews.Values.SelectMany(views => views))
			{
				view.RemoveFromParentSafe();
				view.Dispose();
			}

			foreach (var starsView in _starsViews.Values)
			{
				starsView.RemoveFromParentSafe();
				starsView.Dispose();
			}

			base.OnDispose();
		}

		private IReadOnlyDictionary<LevelUpPopupReward, AbstractTextRendererNode> MapRewardsToTextNodes()
		{
			return new Dictionary<LevelUpPopupReward, AbstractTextRendererNode>
			{
				{LevelUpPopupReward.Coins, _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("coins")},
				{LevelUpPopupReward.Credits, _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("credits")},
				{LevelUpPopupReward.Powerups, _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("powerups")},
				{LevelUpPopupReward.StatusPoints, _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("statusPoints")},
				{LevelUpPopupReward.Chests, _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("chests")}
			};
		}
		
		private IReadOnlyDictionary<LevelUpPopupReward, ContainerNode> MapRewardsToFlyFromNodes()
		{
			return new Dictionary<LevelUpPopupReward, ContainerNode>
			{
				{LevelUpPopupReward.Coins, _rootNode.FindByIdAndVerify<ContainerNode>("position_coins")},
				{LevelUpPopupReward.Credits, _rootNode.FindByIdAndVerify<ContainerNode>("position_credits")},
				{LevelUpPopupReward.Powerups, _rootNode.FindByIdAndVerify<ContainerNode>("position_powerups")},
				{LevelUpPopupReward.StatusPoints, _rootNode.FindByIdAndVerify<ContainerNode>("position_trs")}
			};
		}
		
		private void AddRewardsEventHandlers()
		{
			// Maps each reward to the name of the event that the reward_states container raises
			// when that reward appears.
			var eventNodes = new Dictionary<LevelUpPopupReward, string>
			{
				{LevelUpPopupReward.Coins, "coinsShown"},
				{LevelUpPopupReward.Credits, "creditsShown"},
				{LevelUpPopupReward.Powerups, "powerupsShown"},
				{LevelUpPopupReward.StatusPoints, "statusPointsShown"},
				{LevelUpPopupReward.Chests, "chestsShown"}
			};
			
			var rewardsContainer = _rootNode.FindByIdAndVerify<ContainerNode>(RewardsNodeId);
			
			// Each handler captures its own kvp, so each event reports its own reward key. The
			// event argument is ignored.
			eventNodes.ForEach(kvp => rewardsContainer.AddEventHandler(kvp.Value, _ => RewardShown.Invoke(this, kvp.Key)));
		}

		private void OnButtonClicked()
		{
			// The share box is read at click time: checked gives Shared, otherwise Collected. The
			// sound state is set after the event handlers have run.
			CollectClicked.Invoke(this, _shareCheckBox.Checked ? LevelUpPopupResult.Shared : LevelUpPopupResult.Collected);
			_sounds.ToState("btn_sound");
		}

		/// <summary>
		/// Order matters, because SetStarsViews pairs these entries by index with the stars list it
		/// is given.
		/// </summary>
		private static readonly LevelUpPopupReward[] RewardsWithStars = {
			LevelUpPopupReward.Coins,
			LevelUpPopupReward.Credits,
			LevelUpPopupReward.Powerups
		};
		
		/// <summary>
		/// Shared by the rewards holder lookup and AddRewardsEventHandlers, so both use the same
		/// node.
		/// </summary>
		private const string RewardsNodeId = "reward_states";
		
		private readonly IControlComponentHolder _popup;
		private readonly IControlComponentHolder _rewardsHolder;
		private readonly IControlComponentHolder _collectButtonHolder;
		private readonly AbstractTextRendererNode _level;
		private readonly AbstractTextRendererNode _previousLevel;
		private readonly IReadOnlyDictionary<LevelUpPopupReward, AbstractTextRendererNode> _rewardTextNodes;
		private readonly Dictionary<LevelUpPopupReward, IReadOnlyList<IFlyView>> _rewardViews;
		private readonly Dictionary<LevelUpPopupReward, ILevelUpPopupWidgetStarsView> _starsViews;
		private readonly IControlComponentHolder _shareCheckBoxHolder;
		private readonly CheckBoxNode _shareCheckBox;
		private readonly IControlComponentHolder _chestAnimationHolder;
		private readonly IControlComponentHolder _sounds;
	}
}
