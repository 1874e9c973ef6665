/*
 * Shows the friends list as pages in a scene resource, laid out as a two-column, four-row table of
 * pooled friend items. Item touches and scroll-button clicks are passed on as events. Moving
 * between pages is left to the base paginal view; the overrides turn its show and hide calls into
 * state-machine events on the scroll buttons, their backgrounds and the divider. ShowOverlay dims
 * the page, blocks input and shows a spinner until the returned handle is disposed.
 */
using System;
using System.Threading.Tasks;
using BB.App.Panels.Side.Friends.Models;
using BB.Assets;
using BB.Controllers;
using BB.Features.Infra;
using BB.UI.ModelView;
using BB.UI.ScrollBehavior;
using Core.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using PackageAttributes;

namespace BB.App.Panels.Side.Friends.Views
{
	[SceneResource("builtin/hud/friends", "container.object")]
	public class FriendsPageView : PaginalViewBase, IFriendsPageView
	{
		private readonly IOverlayFactory _overlayFactory;

		/// <summary>
		/// Each helper pair sends one named event to a node's state machine; the plain form sends
		/// it directly, and the _Async form goes through SendEventAsync and returns a Task the
		/// caller can await.
		/// </summary>
		private void Shadow_HideShadow()
		{
			_shadow.StateMachine.SendEvent("hide_shadow");
		}
		private Task Shadow_HideShadow_Async()
		{
			return this.SendEventAsync(_shadow, "hide_shadow");
		}

		private void Shadow_ShowShadow()
		{
			_shadow.StateMachine.SendEvent("show_shadow");
		}
		private Task Shadow_ShowShadow_Async()
		{
			return this.SendEventAsync(_shadow, "show_shadow");
		}

		private void Scroll_bg_up_DisabledBg()
		{
			_scroll_bg_up.StateMachine.SendEvent("disabled_bg");
		}
		private Task Scroll_bg_up_DisabledBg_Async()
		{
			return this.SendEventAsync(_scroll_bg_up, "disabled_bg");
		}

		private void Scroll_bg_up_EnabledBg()
		{
			_scroll_bg_up.StateMachine.SendEvent("enabled_bg");
		}
		private Task Scroll_bg_up_EnabledBg_Async()
		{
			return this.SendEventAsync(_scroll_bg_up, "enabled_bg");
		}

		private void Scroll_bg_down_DisabledBg()
		{
			_scroll_bg_down.StateMachine.SendEvent("disabled_bg");
		}
		private Task Scroll_bg_down_DisabledBg_Async()
		{
			return this.SendEventAsync(_scroll_bg_down, "disabled_bg");
		}

		private void Scroll_bg_down_EnabledBg()
		{
			_scroll_bg_down.StateMachine.SendEvent("enabled_bg");
		}
		private Task Scroll_bg_down_EnabledBg_Async()
		{
			return this.SendEventAsync(_scroll_bg_down, "enabled_bg");
		}

		private void Scroll_div_DisabledDiv()
		{
			_scroll_div.StateMachine.SendEvent("disabled_div");
		}
		private Task Scroll_div_DisabledDiv_Async()
		{
			return this.SendEventAsync(_scroll_div, "disabled_div");
		}

		private void Scroll_div_EnabledDiv()
		{
			_scroll_div.StateMachine.SendEvent("enabled_div");
		}
		private Task Scroll_div_EnabledDiv_Async()
		{
			return this.SendEventAsync(_scroll_div, "enabled_div");
		}

		private void Scroll_btns_down_Disabled()
		{
			_scroll_btns_down.StateMachine.SendEvent("disabled");
		}
		private Task Scroll_btns_down_Disabled_Async()
		{
			return this.SendEventAsync(_scroll_btns_down, "disabled");
		}

		private void Scroll_btns_down_Up()
		{
			_scroll_btns_down.StateMachine.SendEvent("up");
		}
		private Task Scroll_btns_down_Up_Async()
		{
			return this.SendEventAsync(_scroll_btns_down, "up");
		}

		private void Scroll_btns_up_Disabled()
		{
			_scroll_btns_up.StateMachine.SendEvent("disabled");
		}
		private Task Scroll_btns_up_Disabled_Async()
		{
			return this.SendEventAsync(_scroll_btns_up, "disabled");
		}

		private void Scroll_btns_up_Up()
		{
			_scroll_btns_up.StateMachine.SendEvent("up");
		}
		private Task Scroll_btns_up_Up_Async()
		{
			return this.SendEventAsync(_scroll_btns_up, "up");
		}

		private ControlNode _template_size;
		private ControlNode _template_container;
		private ControlNode _shadow;
		private ControlNode _loading_placeholder;
		private ControlNode _scroll_bg_up;
		private ControlNode _scroll_bg_down;
		private ControlNode _scroll_div;
		private ButtonNode _scroll_btns_down;
		private ButtonNode _scroll_btns_up;
		private SoundNode _scroll_btns_down_mc_sfxButtonSound;
		private SoundNode _scroll_btns_up_mc_sfxButtonSound;

		/// <summary>
		/// The events start with empty delegates, so the handlers below can raise them without a
		/// null check even when nobody has subscribed.
		/// </summary>
		public event Action<Index> UserClicked = delegate { };
		public event Action NextClicked = delegate { };
    	public event Action PreviousClicked = delegate { };

		public FriendsPageView(
			ContainerNode rootNode,
			IHierarchicContentManager contentManager,
			IUiFactory uiFactory,
			IOverlayFactory overlayFactory
			) : base(rootNode, contentManager, new IgnoreSwipeHandler())
		{
			_overlayFactory = overlayFactory;

			// Friend items are made through uiFactory when the pool needs one and are reused after
			// that, so scrolling does not build a new view for each row.
			var pool = new PooledScrollItemCache();
			pool.RegisterPool<FriendTemplateView>(new ObjectPool<IScrollItem>(() => uiFactory.Create<FriendTemplateView>(true), 16));

			// This resize has to run before InitializeTableNode, because the next line reads the
			// updated rect to get the cell sizes. The constructor also reads _template_container
			// here, so InitializeComponents must already have filled it.
			_template_container.BoundingRect = CalculatePlaceholderSize(_template_container.BoundingRect, 2, 4);
			// The cell sizes come from the resized rect: a quarter of its height and half its
			// width. For example, a rect 400 wide and 600 high gives values of 150 and 200.
			InitializeTableNode(_template_container, new FriendsBinding(pool), ResizeMode.ForceFit, ResizeMode.ForceFit, _template_container.BoundingRect.Height / 4, _template_container.BoundingRect.Width / 2);
			TableNode.IndexTouch += index => UserClicked(index);

			// A click only raises the event. The page does not change until the owner calls
			// ShowNextPage or ShowPreviousPage.
			_scroll_btns_down.Clicked += () => NextClicked();
			_scroll_btns_up.Clicked += () => PreviousClicked();
		}

		public void ShowNextPage()
		{
			base.NextButtonOnClicked();
		}

		public void ShowPreviousPage()
		{
			base.PreviousButtonOnClicked();
		}

		public void ResetPages()
		{
			base.Reset();
		}

		/// <summary>
		/// While the overlay is up, both scroll buttons and the table ignore input. The spinner
		/// sits on _loading_placeholder, and the view takes ownership of it so it is tied to the
		/// view's lifetime.
		/// </summary>
		public IDisposable ShowOverlay()
		{
			this.Shadow_ShowShadow();

			_scroll_btns_down.BlockEvents = true;
			_scroll_btns_up.BlockEvents = true;
			TableNode.BlockEvents = true;

			var overlay = _overlayFactory.ShowSpinner(_loading_placeholder);
			AddOwnership(overlay);

			// Disposing the handle undoes each step: it hides the shadow, unblocks input, and
			// gives up ownership before it disposes the spinner. Calls are not counted, so
			// disposing any one handle unblocks input even if another overlay is still showing.
			return new DisposableSource(() =>
			{
				this.Shadow_HideShadow();

				_scroll_btns_down.BlockEvents = false;
				_scroll_btns_up.BlockEvents = false;
				TableNode.BlockEvents = false;

				RemoveOwnership(overlay);
				overlay.Dispose();
			});
		}

		/// <summary>
		/// The up button and its background stand for the previous page, and the down pair stands
		/// for the next page.
		/// </summary>
		protected override void ShowPreviousButton()
		{
			this.Scroll_btns_up_Up();
			this.Scroll_bg_up_EnabledBg();
		}

		protected override void HidePreviousButton()
		{
			this.Scroll_btns_up_Disabled();
			this.Scroll_bg_up_DisabledBg();
		}

		protected override void ShowNextButton()
		{
			this.Scroll_btns_down_Up();
			this.Scroll_bg_down_EnabledBg();
		}

		protected override void HideNextButton()
		{
			this.Scroll_btns_down_Disabled();
			this.Scroll_bg_down_DisabledBg();
		}

		/// <summary>
		/// The divider is enabled when at least one of the two scroll buttons is enabled, and
		/// disabled when neither is.
		/// </summary>
		protected override void OnButtonsUpdated(bool isAnyEnabled)
		{
			if (isAnyEnabled)
			{
				this.Scroll_div_EnabledDiv();
			}
			else
			{
				this.Scroll_div_DisabledDiv();
			}
		}
		protected override void InitializeComponents()
		{
			_template_size = _rootNode.FindById<ControlNode>("template_size");
			_template_container = _rootNode.FindById<ControlNode>("template_container");
			_shadow = _rootNode.FindById<ControlNode>("shadow");
			_loading_placeholder = _rootNode.FindById<ControlNode>("loading_placeholder");
			_scroll_bg_up = _rootNode.FindById<ControlNode>("scroll_bg_up");
			_scroll_bg_down = _rootNode.FindById<ControlNode>("scroll_bg_down");
			_scroll_div = _rootNode.FindById<ControlNode>("scroll_div");
			_scroll_btns_down = _rootNode.FindById<ButtonNode>("scroll_btns_down");
			_scroll_btns_up = _rootNode.FindById<ButtonNode>("scroll_btns_up");
				// Each button's sound node is looked up inside that button, not from the root,
				// because both share the same id.
				_scroll_btns_down_mc_sfxButtonSound = _scroll_btns_down.FindById<SoundNode>("mc_sfxButtonSound");
				_scroll_btns_up_mc_sfxButtonSound = _scroll_btns_up.FindById<SoundNode>("mc_sfxButtonSound");
			// The base initialization runs only after this view's own nodes have been looked up.
			base.InitializeComponents();
		}
	}
}
