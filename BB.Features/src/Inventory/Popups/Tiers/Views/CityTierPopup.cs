/*
 * Holds the city tier popup's view, built over a scene node tree whose named nodes
 * InitializeComponents looks up before base initialization. Callers fill it through setters and
 * Add methods with texts, a rewards table, a tier slider and a collection items view. The play
 * button closes the popup with the share checkbox's state as its bool result. Visual states are
 * switched by sending named events such as "up", "hide" or "tiers" to node state machines. SetSize
 * must run before AddCollectionItemsView, because it picks the placeholder the items view is added
 * to. On dispose, an attached items view is removed and disposed.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Assets.Common;
using BB.Features.City.Models;
using BB.Features.City.Tiers;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Models.Collections;
using BB.Features.Rewards.Views.RewardsTable;
using BB.Features.Views.Generic;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Layouts.Segments;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.Inventory.Popups.Tiers.Views
{
	[SceneResource("builtin/bingo/popups/tiers", "tiers.object")]
	public class CityTierPopup : PopupWithFrame<bool>, ICityTierPopup
	{
		/// <summary>
		/// Set by AddCollectionItemsView; OnDispose checks it before cleanup.
		/// </summary>
		ICollectionItemsView _collectionItemsView;
		/// <summary>
		/// Assigned only by SetSize, so it stays null until a size is chosen.
		/// </summary>
		ContainerNode _collectionItemsPlaceholder;

		ButtonNode _play_btn;
		ControlNode _cards_tiers;
		LinearLayoutGroupNode _reward_layout;
		ControlNode _rewards_text;
		CheckBoxNode _share;
		BitmapTextNode _subheader_txt;
		BitmapTextNode _btn_txt;
		SoundNode _mc_sfxButtonSound;
		ContainerNode _cards_ph;
		ContainerNode _cards_6_ph;
		ContainerNode _cards_9_ph;
		ContainerNode _cards_12_ph;
		ContainerNode _tiers_ph;
		ControlNode _icon_size;
		MultilineBitmapTextNode _btn_title;

		public Size RewardsPlaceholderSize => _reward_layout.BoundingRect.Size();

		/// <summary>
		/// The icon_size node's size is also the base for the padding ratios in
		/// ConfigureRewardsTable.
		/// </summary>
		public Size RewardSize => _icon_size.BoundingRect.Size();

		public string HeaderText
		{
			set { Title = value; }
		}

		public string SubHeaderText
		{
			set { _subheader_txt.SetText(value); }
		}

		public string ButtonText
		{
			set { _btn_txt.SetText(value); }
		}

		/// <summary>
		/// Hiding also unchecks the box, so a hidden share option can never make the close result
		/// true.
		/// </summary>
		public bool IsShareButtonVisible
		{
			set
			{
				if (value)
				{
					Share_Up();
					return;
				}

				Share_Hide();
				_share.Checked = false;
			}
		}

		/// <summary>
		/// Empty default handlers let both events be invoked without null checks.
		/// </summary>
		public event Action<CityTier> LevelChanged = a => { };
		public event Action ViewReady = () => { };

		public CityTierPopup(
			ContainerNode rootNode,
			IHierarchicContentManager contentManager,
			IUiFactory uiFactory,
			ICommonSounds commonSounds) : base(rootNode, contentManager, uiFactory)
		{
			_share.Clicked += commonSounds.PlayCheckBoxSound;
			_play_btn.Clicked += () =>
			{
				// The popup's bool result is whether sharing was ticked when play was pressed.
				DoClose(_share.Checked);
			};
		}

		public void SetRewardsView(ILinearRewardsTableView rewardsView)
		{
			ConfigureRewardsTable(rewardsView);

			_reward_layout.AddLayoutElementAsChild(rewardsView.Content);
			// The reward layout takes ownership of the rewards view after adding its content.
			_reward_layout.AddOwnership(rewardsView);
		}

		public void SetCityTiersData(ITier currentTier, ITier previousTier)
		{
		}

		public void AddSliderView(ICityLevelSliderView slider)
		{
			// The slider is stretched to the tiers placeholder by content width in both
			// directions.
			slider.Scale(
				_tiers_ph,
				StretchMode.ContentWidth,
				StretchDirection.Both
			);

			_tiers_ph.AddChild(slider);

			// Slider tier changes are re-raised as this popup's LevelChanged.
			slider.LevelChanged += tier =>
			{
				LevelChanged.Invoke(tier);
			};
		}

		public void AddCollectionItemsView(ICollectionItemsView view)
		{
			_collectionItemsView = view;
			_collectionItemsPlaceholder.AddChild(view);
		}

		public void RemoveCollectionItemsView()
		{
			// DisposeOwnership mode is used, so the removed view's owned resources go with it.
			_collectionItemsPlaceholder.RemoveChild(_collectionItemsView, ComponentRemoveMode.DisposeOwnership);
		}

		public void SetSize(CollectionSize size)
		{
			// The placeholder is chosen first, so later Add and Remove calls target the right
			// container.
			_collectionItemsPlaceholder = GetPlaceholder(size);

			// SmallByTier switches the cards area to its "tiers" state; every other size uses
			// "default".
			if (size == CollectionSize.SmallByTier)
			{
				Cards_tiers_Tiers();

				return;
			}

			Cards_tiers_Default();
		}

		public Size GetPlaceholderSize(CollectionSize size)
		{
			// Only measures the placeholder; no state or field changes.
			return GetPlaceholder(size).BoundingRect.Size();
		}

		public void ShowRewardsLabel()
		{
			Rewards_text_Show();
		}

		private void ConfigureRewardsTable(ILinearRewardsTableView rewardsView)
		{
			// With a reward width of 100, vertical padding is 50, horizontal padding 120 and
			// vertical spacing 20; the int casts truncate fractions.
			var rewardWidth = _icon_size.BoundingRect.Width;

			var verticalPadding = (int) (rewardWidth * Constants.VerticalPaddingRatio);
			var horizontalPadding = (int) (rewardWidth * Constants.HorizontalPaddingRatio);

			rewardsView.HorizontalLayoutPadding = new Size(horizontalPadding, horizontalPadding);
			rewardsView.VerticalLayoutPadding = new Size(verticalPadding, verticalPadding);
			rewardsView.VerticalSpacing = (int) (rewardWidth * Constants.VerticalSpacingRatio);
			rewardsView.HorizontalRewardsAlignMode = SegmentAlignMode.Middle;
			rewardsView.VerticalRewardsAlignMode = SegmentAlignMode.Middle;
			// The draw order equals the layout's child count before the view is added, the next
			// value after existing children.
			rewardsView.Content.DrawOrder = _reward_layout.Children.Count;
		}

		private ContainerNode GetPlaceholder(CollectionSize size)
		{
			// FasterProgression uses the nine-card placeholder; every other size uses the default
			// cards placeholder.
			if (size == CollectionSize.FasterProgression)
			{
				return _cards_9_ph;
			}

			return _cards_ph;
		}

		protected override void OnShowing()
		{
			base.OnShowing();

			// The close button is hidden each time the popup shows, leaving play as the way to
			// close.
			HideCloseButton();
		}

		protected override void OnShowed()
		{
			base.OnShowed();

			// ViewReady fires only after the base show handling is finished.
			ViewReady();
		}

		protected override void OnDispose()
		{
			if (_collectionItemsView != null)
			{
				// Removal and disposal both run here, so the items view does not outlive the
				// popup.
				_collectionItemsPlaceholder.RemoveChild(_collectionItemsView, ComponentRemoveMode.DisposeOwnership);
				_collectionItemsView.Dispose();
			}

			// Base disposal runs last, after the items view is gone.
			base.OnDispose();
		}

		/// <summary>
		/// Each helper below sends one named event to a node's state machine; the Async variants
		/// return the task from SendEventAsync.
		/// </summary>
		private void Play_btn_Up()
		{
			_play_btn.StateMachine.SendEvent("up");
		}

		private Task Play_btn_Up_Async()
		{
			return SendEventAsync(_play_btn, "up");
		}

		private void Play_btn_Dis()
		{
			_play_btn.StateMachine.SendEvent("dis");
		}

		private Task Play_btn_Dis_Async()
		{
			return SendEventAsync(_play_btn, "dis");
		}

		private void Cards_tiers_Default()
		{
			_cards_tiers.StateMachine.SendEvent("default");
		}

		private Task Cards_tiers_Default_Async()
		{
			return SendEventAsync(_cards_tiers, "default");
		}

		private void Cards_tiers_Tiers()
		{
			_cards_tiers.StateMachine.SendEvent("tiers");
		}

		private Task Cards_tiers_Tiers_Async()
		{
			return SendEventAsync(_cards_tiers, "tiers");
		}

		private void Rewards_text_Hide()
		{
			_rewards_text.StateMachine.SendEvent("hide");
		}

		private Task Rewards_text_Hide_Async()
		{
			return SendEventAsync(_rewards_text, "hide");
		}

		private void Rewards_text_Show()
		{
			_rewards_text.StateMachine.SendEvent("show");
		}

		private Task Rewards_text_Show_Async()
		{
			return SendEventAsync(_rewards_text, "show");
		}

		private void Share_Hide()
		{
			_share.StateMachine.SendEvent("hide");
		}

		private Task Share_Hide_Async()
		{
			return SendEventAsync(_share, "hide");
		}

		private void Share_Up()
		{
			_share.StateMachine.SendEvent("up");
		}

		private Task Share_Up_Async()
		{
			return SendEventAsync(_share, "up");
		}

		protected override void InitializeComponents()
		{
			_play_btn = _rootNode.FindById<ButtonNode>("play_btn");
			_cards_tiers = _rootNode.FindById<ControlNode>("cards_tiers");
			_reward_layout = _rootNode.FindById<LinearLayoutGroupNode>("reward_layout");
			_rewards_text = _rootNode.FindById<ControlNode>("rewards_text");
			_share = _rootNode.FindById<CheckBoxNode>("share");
			_subheader_txt = _rootNode.FindById<BitmapTextNode>("subheader_txt");
			// Child nodes are looked up inside their parent nodes, so parents like play_btn,
			// cards_tiers, reward_layout and share must be found first.
			_btn_txt = _play_btn.FindById<BitmapTextNode>("btn_txt");
			_mc_sfxButtonSound = _play_btn.FindById<SoundNode>("mc_sfxButtonSound");
			_cards_ph = _cards_tiers.FindById<ContainerNode>("cards_ph");
			_cards_6_ph = _cards_tiers.FindById<ContainerNode>("cards_6_ph");
			_cards_9_ph = _cards_tiers.FindById<ContainerNode>("cards_9_ph");
			_cards_12_ph = _cards_tiers.FindById<ContainerNode>("cards_12_ph");
			_tiers_ph = _cards_tiers.FindById<ContainerNode>("tiers_ph");
			_icon_size = _reward_layout.FindById<ControlNode>("icon_size");
			_btn_title = _share.FindById<MultilineBitmapTextNode>("btn_title");

			// Base initialization runs after every field here is assigned.
			base.InitializeComponents();
		}

		/// <summary>
		/// Ratios applied to the reward icon width in ConfigureRewardsTable.
		/// </summary>
		static class Constants
		{
			public const float VerticalPaddingRatio = 0.5f;
			public const float HorizontalPaddingRatio = 1.2f;
			public const float VerticalSpacingRatio = 0.2f;
		}
	}
}
