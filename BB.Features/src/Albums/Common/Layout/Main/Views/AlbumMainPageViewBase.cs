/*
 * Runs the main album page shared by the user and friend variants. The constructor finds named
 * nodes under the root once, and later calls change them by switching holder states and setting
 * text. Set data, set state, overall progress and the round frame go to the per-set nodes and to
 * the progress and round components made by the injected factories. A CountdownBehavior is built
 * from the root's frame pulse and this instance; OnStarted, OnUpdated and OnEnded switch the
 * expiry timer and badge. Header layout is left to subclasses through the three abstract
 * Set*Header methods.
 */
using System;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Layout.Common.Views;
using BB.Features.Albums.Common.Layout.Main.Views.Components;
using BB.Features.Albums.Common.Layout.Infra;
using BB.Features.Albums.Common.Models;
using BB.Features.Utils;
using BB.Features.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using TypeExtensions = BB.MonosyneExt.TypeExtensions;

namespace BB.Features.Albums.Common.Layout.Main.Views
{
	internal abstract class AlbumMainPageViewBase : AlbumPageViewBase, IAlbumMainPageView
	{
		/// <summary>
		/// State names for each set's "anim_box" holder; SetSetState and ShowSetUnlockedAnimation
		/// choose among them.
		/// </summary>
		private const string StaticBoxState = "static";
		private const string PlayBoxState = "play";
		private const string FinBoxState = "fin";

		/// <summary>
		/// Events start with empty handlers, so raising them needs no null check.
		/// </summary>
		public event Action<SetViewModel> SetClicked = (a) => { };
		public event Action ViewOnlyModeStarted = () => { };
		
		/// <summary>
		/// Built by the injected factories from the same root node this view receives.
		/// </summary>
		private readonly IAlbumProgressComponent _albumProgressComponent;
		private readonly IAlbumRecompleteComponent _albumRecompleteComponent;

		/// <summary>
		/// Holders for the expiry timer, its title and the expired badge, each toggled between an
		/// "expired"-style state and "default" or "expires"/"expires_in" by the private helpers and
		/// countdown callbacks.
		/// </summary>
		private readonly IControlComponentHolder _expiredTimerHolder;
		private readonly IControlComponentHolder _expiresTimerTitleHolder;
		private readonly AbstractTextRendererNode _expiredTimerTextNode;
		private readonly IControlComponentHolder _expiredBadgeHolder;

		/// <summary>
		/// Receives the root's frame pulse and this view; it is disposed in OnDispose.
		/// </summary>
		private readonly CountdownBehavior _countdownBehavior;

		/// <summary>
		/// Subclasses decide how the header uses or ignores the amount.
		/// </summary>
		public abstract void SetHeader(long amount);
		public abstract void SetCompletedHeader();
		public abstract void SetViewOnlyHeader(long amount);

		protected AlbumMainPageViewBase(ContainerNode rootNode,
			IHierarchicContentManager contentManager,
			Func<ContainerNode, IAlbumProgressComponent> albumProgressComponentFactory,
			Func<ContainerNode, IAlbumRecompleteComponent> albumRecompleteComponentFactory) : base(rootNode, contentManager)
		{
			_albumProgressComponent = albumProgressComponentFactory.Invoke(rootNode);
			_albumRecompleteComponent = albumRecompleteComponentFactory.Invoke(rootNode);

			// Every id must exist under the root, because these lookups run once and their results
			// are reused for the page's lifetime.
			_expiredTimerHolder  = _rootNode.FindById<IControlComponentHolder>("timer_expired");
			_expiresTimerTitleHolder = _rootNode.FindById<IControlComponentHolder>("tf_expires");
			_expiredTimerTextNode = _rootNode.FindById<AbstractTextRendererNode>("tf_time");
			_expiredBadgeHolder    = _rootNode.FindById<IControlComponentHolder>("badge_expired");
			
			_countdownBehavior = new CountdownBehavior(_rootNode.GetFramePulse(), this);

			// Closing is routed to the base class's RaiseCloseClicked.
			rootNode.FindById<ButtonNode>("close_btn").Clicked += RaiseCloseClicked;
			// Writes "0%" into the percent text before any progress arrives.
			_albumProgressComponent.Reset();
		}

		public void ShowCompletedBadge()
		{
			Content.FindById<IControlComponentHolder>("keep_alives_anim_complete").ToState("final_anim");
		}

		public void ShowCompletedAnimation()
		{
			Content.FindById<IControlComponentHolder>("complete_event_anim").ToState("anim");
		}

		public void SetAlbumProgress(double progress, AppearanceEffect effect)
		{
			_albumProgressComponent.SetProgress(progress, effect);
		}

		/// <summary>
		/// Each call attaches another click handler, so calling this twice for the same set makes
		/// one click raise SetClicked twice.
		/// </summary>
		public void SetSetData(SetViewModel set, AppearanceEffect effect)
		{
			// Set nodes are looked up by id, e.g. set Id 3 finds "set_3".
			var setNode = GetSetNode(set.Id);
			setNode.Clicked += () => SetClicked(set);
			SetSetProgress(setNode, set.CurrentAmount, set.TotalAmount);
			SetSetNewStickersBadge(setNode, set.NewStickersAmount);
			SetSetState(setNode, set.State, effect);
		}

		public void ShowRound(int round)
		{
			_albumRecompleteComponent.Show(round);
		}

		public void ShowSetUnlockedAnimation(SetViewModel set, AppearanceEffect effect)
		{
			var setAnimBoxHolder = GetSetAnimBoxHolder(GetSetNode(set.Id));
			// Animated plays the box animation; any other effect jumps straight to the final
			// image.
			setAnimBoxHolder.ToState(effect == AppearanceEffect.Animated ? PlayBoxState : FinBoxState);
		}

		public void SetViewOnlyMode()
		{
			ShowExpiredBadge();
		}

		public void SetViewOnlyModeIn(DateTime time)
		{
			// OnStarted, OnUpdated and OnEnded below are the members this view exposes for the
			// countdown's start, ticks and end.
			_countdownBehavior.Start(time);
		}

		public void OnStarted()
		{
			ShowExpiredTimer();
			HideExpiredBadge();
		}

		public void OnUpdated(TimeSpan timeSpan)
		{
			// A full day or more left picks "expires", less picks "expires_in"; e.g. 1 day 2 hours
			// has Days = 1, while 23 hours has Days = 0.
			_expiresTimerTitleHolder.ToState(timeSpan.Days > 0 ? "expires" : "expires_in");
			_expiredTimerTextNode.SetText(timeSpan.ToDateOrCountdown());
		}

		public void OnEnded()
		{
			ShowExpiredBadge();
			HideExpiredTimer();
			// Raised only after the badge and timer have switched to view-only.
			ViewOnlyModeStarted();
		}
		
		protected override void OnDispose()
		{
			// The countdown is disposed before the base teardown.
			_countdownBehavior.Dispose();
			base.OnDispose();
		}

		private static void SetSetProgress(AbstractNode setNode, int current, int total)
		{
			var tfAmountNode = setNode.FindById<AbstractTextRendererNode>("tf_amount");
			// E.g. 7 of 20 stickers shows "7/20".
			tfAmountNode.SetText($"{current}/{total}");
		}

		/// <summary>
		/// InProgress and unknown values stay static, Completed shows the final image, and
		/// JustCompleted shows the final image only for a Static effect; with Animated it stays
		/// static until ShowSetUnlockedAnimation plays it.
		/// </summary>
		private static void SetSetState(AbstractNode setNode, CompletionState state, AppearanceEffect effect)
		{
		    var setAnimBoxHolder = GetSetAnimBoxHolder(setNode);
		    switch (state)
		    {
		        case CompletionState.InProgress:
		            setAnimBoxHolder.ToState(StaticBoxState);
		            break;
		        case CompletionState.JustCompleted:
		            bool setFinalImageState = (effect == AppearanceEffect.Static);
                    setAnimBoxHolder.ToState(setFinalImageState ? FinBoxState : StaticBoxState);
		            break;
		        case CompletionState.Completed:
		            setAnimBoxHolder.ToState(FinBoxState);
		            break;
		        default:
		            setAnimBoxHolder.ToState(StaticBoxState);
		            break;
		    }
		}

		private static IControlComponentHolder GetSetAnimBoxHolder(AbstractNode setNode)
		{
			return setNode.FindById<IControlComponentHolder>("anim_box");
		}

		private static void SetSetNewStickersBadge(AbstractNode setNode, int amount)
		{
			var badgeHolder = setNode.FindById<IControlComponentHolder>("items_counter");
			// Zero or negative hides the counter, but the text is still written.
			var state = amount > 0 ? "counter" : "hidden";
			badgeHolder.ToState(state);

			var tfCounterNode = setNode.FindById<AbstractTextRendererNode>("tf_counter");
			tfCounterNode.SetText(amount.ToCommaSeparatedString());
		}

		private ButtonNode GetSetNode(int setId) => _rootNode.FindById<ButtonNode>($"set_{setId}");

		private void ShowExpiredTimer()
		{
			_expiredTimerHolder.ToState("expired");
		}

		private void HideExpiredTimer()
		{
			_expiredTimerHolder.ToState("default");
		}

		private void ShowExpiredBadge()
		{
			_expiredBadgeHolder.ToState("expired");
		}

		private void HideExpiredBadge()
		{
			_expiredBadgeHolder.ToState("default");
		}
	}
}
