/*
 * Builds the chat emoticon picker: EmoticonsPanelView lays out emoticon buttons in a scrolling
 * horizontal flow, using metrics read from EmoticonsPlaceholder. Each click either raises
 * EmoticonClicked or opens an EmoticonTooltip. Graphics are not created per emoticon; they are
 * taken from one StaticEmoticons scene, indexed by node Id, and moved into the buttons. Callers
 * construct the panel, then call WithEmoticons and WithSounds. A locked emoticon shows the level
 * tooltip, and a purchasable one shows the price tooltip, whose buy button raises BuyEmoticon. The
 * tooltip changes its look by sending named events to state machines in its scene.
 */
using BB.Assets;
using BB.Features.Chat.Behaviors;
using BB.Features.Chat.Views;
using BB.MonosyneExt;
using BB.UI;
using BB.UI.Controls;
using BB.UI.ScrollBehavior;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Graphics.Effects;
using Monosyne.Layouts.Segments;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.Chat.Emoticons.Views
{
	[SceneResource("external/features/chat/chat", "scroll_smile#.object")]
	internal class EmoticonsPanelView : UiControl, IEmoticonsPanelView
	{
		/// <summary>
		/// Graphics from StaticEmoticons keyed by node Id such as "mc5". Lookup entries stay here
		/// after their node is moved into a button.
		/// </summary>
		private readonly Dictionary<string, AbstractNode> _emoticonsLookup;
		private readonly HFlowLayoutGroupNode _emoticonsLayout;
		private readonly ScrollAreaNode _scrollArea;
		private readonly EmoticonTooltip _tooltip;
		private IChatSounds _sounds;
		/// <summary>
		/// Target smiley size read once from the placeholder. WithEmoticons scales every graphic to
		/// this height.
		/// </summary>
		private readonly Monosyne.Size _emoticonSize;

		private RasterizerNode _mask;
		private ControlNode _slider_container;
		private ControlNode _scroll_bar_container;
		private ControlNode _scroll_container;
		private SpriteScrollBarNode _scroll_bar;
		private ControlNode _content;

		/// <summary>
		/// Both events start with an empty handler, so raising them needs no null check.
		/// </summary>
		public event Action<EmoticonViewModel> EmoticonClicked = _ => { };
		public event Action<EmoticonViewModel> BuyEmoticon = _ => { };

		public EmoticonsPanelView([NotNull] ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory, IChatScrollWidthProvider scrollWidthProvider, IChatViewsFactory chatViewsFactory) : base(rootNode, contentManager)
		{
			// The constructor body reads fields that only InitializeComponents assigns, so it
			// depends on that override having run during base construction.
			var width = scrollWidthProvider.GetWidth(_scroll_container, _slider_container.BoundingRect.Width);
			_scrollArea = new ScrollAreaNode(Game);
			_scrollArea.ViewportSize = _scroll_container.BoundingRect.Size();
			_scrollArea.TouchableArea = _scroll_container.BoundingRect;
			_scroll_container.AddChild(_scrollArea);
			// One hide behavior drives both the bar and its slider container, so they show and
			// hide together.
			_scroll_bar.HideBehavior = new CompositeScrollBarHideBehavior(new VisibilityScrollBarHideBehavior(_scroll_bar), new VisibilityScrollBarHideBehavior(_slider_container));
			_scrollArea.VerticalBar = _scroll_bar;

			var placeholder = chatViewsFactory.CreateEmoticonsPlaceholder();
			// The placeholder and the static emoticons are owned by this control. The tooltip is
			// not, which is why OnDispose disposes it explicitly.
			AddOwnership(placeholder);
			_emoticonSize = placeholder.SmileySize;

			var arena = new RenderStatesNode(Game, 1);
			arena.RenderStates.Effect = new ColorOffset(Game.RenderSupport);

			// Centers the flow layout horizontally in the scroll width. For example, width 300 and
			// placeholder width 260 give x = 20, with y taken from the placeholder.
			var topLeft = new Monosyne.Vector2D((width - placeholder.PlaceholderRectangle.Width) / 2f, placeholder.PlaceholderRectangle.Y);
			_emoticonsLayout = new HFlowLayoutGroupNode(Game);
			_emoticonsLayout.LayoutGroup.Spacing = placeholder.SmileySpacing;
			_emoticonsLayout.TransformModel.Position = topLeft;
			_emoticonsLayout.LayoutGroup.HorizontalAlign = SegmentAlignMode.Near;
			var rect = placeholder.PlaceholderRectangle;
			_emoticonsLayout.BoundingRect = new Monosyne.Rectangle(rect.Size());
			arena.AddChild(_emoticonsLayout);

			_scrollArea.AddContent(arena);

			var smileys = uiFactory.Create<StaticEmoticons>();
			AddOwnership(smileys);

			// Children without an Id are skipped. Two children with the same Id would make
			// ToDictionary throw.
			_emoticonsLookup = smileys.Content.Children
				.Where(c => c.Id != null)
				.ToDictionary(c => c.Id, c => c);

			_tooltip = chatViewsFactory.CreateEmoticonTooltip();
			// Draws the tooltip one step above the slider container.
			_tooltip.Content.DrawOrder = _slider_container.DrawOrder + 1;
		}
		/// <summary>
		/// Adds one button per emoticon whose graphic exists in the lookup and silently skips ids
		/// with no matching node. It then recalculates the layout and sizes the scroll content to
		/// fit. Returns this for chaining.
		/// </summary>
		public IEmoticonsPanelView WithEmoticons(IEnumerable<EmoticonViewModel> emoticons)
		{
			var game = Content.Game;
			foreach (var emoticon in emoticons)
			{
				AbstractNode graphics;
				if (!_emoticonsLookup.TryGetValue(StaticEmoticons.GetEmoticonId(emoticon.Id), out graphics))
					continue;

				// Detaches the node from the StaticEmoticons scene so the button can adopt it.
				graphics.RemoveFromParent();
				// Scale factor that brings the graphic to the placeholder height. For example,
				// target height 40 and a 160x80 graphic give ratio 0.5 and a preferred size of
				// 80x40.
				var ratio = (float)_emoticonSize.Height / graphics.BoundingRect.Size().Height;

				var layoutElement = new BoundsLayoutElementNode(game);
				layoutElement.LayoutElement.PrefferedSize = new Size(new SizeF(graphics.BoundingRect.Width * ratio, graphics.BoundingRect.Height * ratio));
				// The layout uses the preferred size above, not the element's real bounds.
				layoutElement.LayoutElement.PrefferedFromReal = false;
				_emoticonsLayout.AddLayoutElementAsChild(layoutElement);

				var button = new EmoticonButton(game, emoticon);
				button.TransformModel.Scale = new Monosyne.Vector2D(ratio, ratio);
				// The touch area stays in the graphic's unscaled coordinates, because the button's
				// own scale transform maps it.
				button.TouchableArea = graphics.BoundingRect;
				button.SetContent(graphics);

				layoutElement.SetContentAsChild(button);

				button.EmoticonClicked += OnEmoticonClicked;
			}

			// Layout must be updated first so that GetCalculatedRect reflects the buttons just
			// added. Its size then becomes the scrollable content size.
			_emoticonsLayout.UpdateLayout();
			Monosyne.RectangleF rect = default(Monosyne.RectangleF);
			_emoticonsLayout.LayoutGroup.GetCalculatedRect(ref rect);
			_scrollArea.ContentSize = new Size(rect.Size());
			return this;
		}
		/// <summary>
		/// Supplies the sounds that OnEmoticonClicked plays; clicks before this call would find
		/// _sounds unset.
		/// </summary>
		public IEmoticonsPanelView WithSounds(IChatSounds chatSounds)
		{
			_sounds = chatSounds;
			return this;
		}

		protected override void OnDispose()
		{
			_tooltip.Dispose();
			base.OnDispose();
		}

		/// <summary>
		/// Every click plays the click sound. Available emoticons go straight to EmoticonClicked
		/// with no tooltip. Locked and purchasable ones configure the tooltip and show it at the
		/// click point.
		/// </summary>
		void OnEmoticonClicked(Monosyne.Point point, EmoticonViewModel emoticonViewModel)
		{
			_sounds.ClickSound();
			if (emoticonViewModel.State == EmoticonState.Available)
			{
				EmoticonClicked(emoticonViewModel);
				return;
			}
			if (emoticonViewModel.State == EmoticonState.LevelLocked)
			{
				_tooltip.WithLevel(emoticonViewModel.Level);
			}
			else if (emoticonViewModel.State == EmoticonState.Purchasable)
			{
				// The buy callback raises BuyEmoticon first and plays the buy sound afterwards.
				_tooltip.WithCoins(emoticonViewModel.Price,
					() =>
					{
						BuyEmoticon(emoticonViewModel);
						_sounds.BuySound();
					});
			}
			// States other than LevelLocked and Purchasable also reach this line and show the
			// tooltip as it was last configured.
			_tooltip.ShowInWorldPosition(Content, point);
		}

		protected override void InitializeComponents()
		{
			_mask = _rootNode.FindById<RasterizerNode>("mask");
			_slider_container = _rootNode.FindById<ControlNode>("slider_container");
			_scroll_bar_container = _rootNode.FindById<ControlNode>("scroll_bar_container");
			_scroll_container = _mask.FindById<ControlNode>("scroll_container");
			_scroll_bar = _scroll_bar_container.FindById<SpriteScrollBarNode>("scroll_bar");
			_content = _scroll_container.FindById<ControlNode>("content");
			base.InitializeComponents();
		}
	}

	/// <summary>
	/// Reads layout metrics from a scene: spacing, smiley size and the placeholder rectangle.
	/// </summary>
	[SceneResource("external/features/chat/chat", "smileys_placeholder#.object")]
	public class EmoticonsPlaceholder : UiControl
	{
		private readonly Monosyne.Rectangle _placeholderRect;
		private ControlNode _smileys_interval;
		private ControlNode _smileys_size;
		private ControlNode _smileys_placeholder;
		public EmoticonsPlaceholder([NotNull] ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			// The rectangle joins the node's position with its bounding size and is captured once.
			// SmileySpacing and SmileySize are read live on each access.
			_placeholderRect = new Monosyne.Rectangle(
				_smileys_placeholder.TransformModel.Position,
				_smileys_placeholder.BoundingRect.Size()
				);

		}

		public Monosyne.Size SmileySpacing { get { return _smileys_interval.BoundingRect.Size(); } }
		public Monosyne.Size SmileySize { get { return _smileys_size.BoundingRect.Size(); } }
		public Monosyne.Rectangle PlaceholderRectangle { get { return _placeholderRect; } }


		protected override void InitializeComponents()
		{
			_smileys_interval = _rootNode.FindById<ControlNode>("smileys_interval");
			_smileys_size = _rootNode.FindById<ControlNode>("smileys_size");
			_smileys_placeholder = _rootNode.FindById<ControlNode>("smileys_placeholder");
			base.InitializeComponents();
		}

	}

	/// <summary>
	/// Tooltip with two looks, a level-locked notice and a buy button with price. It switches
	/// between them through the "show_locked" and "show_buy" state-machine events.
	/// </summary>
	[SceneResource("external/features/chat/chat", "tooltip#.object")]
	public class EmoticonTooltip : OneWayTooltip
	{
		private bool _isBuyTooltip;
		private Action _buyAction;
		private ControlNode _tooltip;
		private ButtonNode _buy;
		private BitmapTextNode _level;
		private BitmapTextNode _tf_locked;
		private BitmapTextNode _tf_buy;
		private BitmapTextNode _price;
		private ControlNode _icons;

		public EmoticonTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager) : base(rootNode, contentManager, inputManager)
		{
			// Formats the level text so that WithLevel(5) displays "Level 5".
			_level.TextRenderer.Format = "Level {0}";
			_isBuyTooltip = true;
			_buy.Clicked += BuyOnClicked;
		}

		/// <summary>
		/// Shows the price, switches to the buy look, resets the buy button to Normal and stores
		/// the callback used by the buy button. Returns this for chaining.
		/// </summary>
		public EmoticonTooltip WithCoins(int value, Action buyAction)
		{
			_price.SetText(value.ToString());
			Tooltip_ShowBuy();
			_isBuyTooltip = true;
			_buy.WidgetState = WidgetState.Normal;
			_buyAction = buyAction;
			return this;
		}
		/// <summary>
		/// Shows the required level and switches to the locked look. The stored buy action is left
		/// as it was.
		/// </summary>
		public EmoticonTooltip WithLevel(int value)
		{
			_level.SetText(value.ToString());
			Tooltip_ShowLocked();
			_isBuyTooltip = false;
			return this;
		}

		protected override Monosyne.Rectangle GetBoundingRect()
		{
			return _rootNode.BoundingRect;
		}

		protected override void OnDispose()
		{
			_buyAction = null;
			base.OnDispose();
		}

		/// <summary>
		/// Reads the callback before Hide, so the tooltip is already hidden when the buy action
		/// runs.
		/// </summary>
		private void BuyOnClicked()
		{
			var action = _buyAction;
			Hide();
			action();
		}


		#region State machine methods
		/// <summary>
		/// Each helper sends one named event to a scene node's state machine, either directly or
		/// through SendEventAsync for a Task.
		/// </summary>
		private void Tooltip_ShowBuy()
		{
			_tooltip.StateMachine.SendEvent("show_buy");
		}

		private System.Threading.Tasks.Task Tooltip_ShowBuy_Async()
		{
			return SendEventAsync(_tooltip, "show_buy");
		}

		private void Tooltip_ShowLocked()
		{
			_tooltip.StateMachine.SendEvent("show_locked");
		}

		private System.Threading.Tasks.Task Tooltip_ShowLocked_Async()
		{
			return SendEventAsync(_tooltip, "show_locked");
		}

		private void Buy_Up()
		{
			_buy.StateMachine.SendEvent("up");
		}

		private System.Threading.Tasks.Task Buy_Up_Async()
		{
			return SendEventAsync(_buy, "up");
		}

		private void Icons_Credits()
		{
			_icons.StateMachine.SendEvent("credits");
		}

		private System.Threading.Tasks.Task Icons_Credits_Async()
		{
			return SendEventAsync(_icons, "credits");
		}

		private void Icons_Coins()
		{
			_icons.StateMachine.SendEvent("coins");
		}

		private System.Threading.Tasks.Task Icons_Coins_Async()
		{
			return SendEventAsync(_icons, "coins");
		}
		#endregion

		protected override void InitializeComponents()
		{
			_tooltip = _rootNode.FindById<ControlNode>("tooltip");
			_buy = _tooltip.FindById<ButtonNode>("buy");
			_level = _tooltip.FindById<BitmapTextNode>("level");
			_tf_locked = _tooltip.FindById<BitmapTextNode>("tf_locked");
			_tf_buy = _buy.FindById<BitmapTextNode>("tf_buy");
			_price = _buy.FindById<BitmapTextNode>("price");
			_icons = _buy.FindById<ControlNode>("icons");
			base.InitializeComponents();
		}
	}

	/// <summary>
	/// Hosts every static emoticon graphic as a child node; the panel indexes these by their Id.
	/// </summary>
	[SceneResource("external/features/chat/emoticons", "static.object")]
	public class StaticEmoticons : UiControl
	{
		public StaticEmoticons(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
		}

		/// <summary>
		/// Builds the node Id for an emoticon, so id 7 gives "mc7"; the panel's lookup is keyed
		/// this way.
		/// </summary>
		public static string GetEmoticonId(int id)
		{
			return string.Format("mc{0}", id);
		}
	}
}
