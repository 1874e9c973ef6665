using System;
using BB.Assets;
using BB.Features.Chat.Behaviors;
using BB.Features.Chat.Messenger;
using BB.Features.Chat.Moderation.Views;
using BB.Features.User.Avatar.Views;
using BB.UI.Controls;
using BB.UI.ModelView;
using BB.UI.ScrollBehavior;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Glyph;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using Monosyne.ModelView.Input;
using Monosyne.Placeholders;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using PackageAttributes;
using BB.Features.Chat.Views;
using BB.Features.CustomGlyph;

namespace BB.Features.Chat.Messages.Views
{
	[SceneResource("external/features/chat/chat", "scroll_message#.object")]
	public class MessagesPanelView : UiControl, IMessagesPanelView
	{
		private readonly TtfGlyphMap _glyphMap;
		private readonly CustomTtfGlyphMap _messageGlyphMap;
		private readonly TableNode _tableNode;
		private readonly MessageMenu _messageMenuTooltip;

		private RasterizerNode _mask;
		private ControlNode _slider_container;
		private ControlNode _scroll_bar_container;
		private ControlNode _scroll_container;
		private SpriteScrollBarNode _scroll_bar;
		private ControlNode _content;

		public MessagesPanelView(ContainerNode rootNode, IHierarchicContentManager contentManager, IChatViewsFactory viewsFactory, ChatConfig config,
				IGlyphMapSymbolsMapper glyphMapSymbolsMapper, IChatScrollWidthProvider scrollWidthProvider) : base(rootNode, contentManager)
		{
			// These fields are filled by InitializeComponents, which must have run before this
			// body for them to be non-null.
			int scrollWidth = scrollWidthProvider.GetWidth(_scroll_container, _slider_container.BoundingRect.Width);
			Size bounds = _scroll_container.BoundingRect.Size();
			// Only the width is replaced; the height stays that of the scroll container.
			bounds.Width = scrollWidth;

			_tableNode = new TableNode(Game);
			_tableNode.ViewportSize = bounds;
			_tableNode.TouchableArea = new Rectangle(_scroll_container.BoundingRect.Position(), bounds);
			_tableNode.DefaultRowResizeMode = ResizeMode.ResizeToContent;
			// Rows take the height of their content, while the single column fills the given
			// width.
			_tableNode.DefaultColumnResizeMode = ResizeMode.ResizeToParent;
			_tableNode.DefaultColumnWidth = scrollWidth;

			var scissor = _mask.RasterizerModel.Scissor;
			// The mask's clip rectangle is narrowed to the same width, keeping its height.
			_mask.RasterizerModel.Scissor = new Rectangle(new Size(scrollWidth, scissor.Height));

			_glyphMap =  contentManager.Load<TtfGlyphMap>(config.FontName);
			_messageGlyphMap = new CustomTtfGlyphMap(_glyphMap, glyphMapSymbolsMapper);
			// The data model receives the same custom glyph map and viewport size, so text layout
			// and the table column share one width.
			DataModel = new MessagesDataModel(config, _messageGlyphMap, glyphMapSymbolsMapper, _tableNode.ViewportSize, Game.Platform.GameThreadEnvironment);

			DataModel.RowsInserted += DataModelOnRowsInserted;
			
			_tableNode.DataModel = DataModel;
			_scroll_container.AddChild(_tableNode);

			// Hiding the scroll bar also hides the slider container.
			_scroll_bar.HideBehavior = new CompositeScrollBarHideBehavior(new VisibilityScrollBarHideBehavior(_scroll_bar), new VisibilityScrollBarHideBehavior(_slider_container));
			_tableNode.VerticalBar = _scroll_bar;
			_tableNode.TapBehaviour.PointTouchUp += OnPointTouchUp;

			_messageMenuTooltip = viewsFactory.CreateMessageMenu();
			_messageMenuTooltip.Content.DrawOrder = -1;
			// Closing the menu raises UnselectMessage.
			_messageMenuTooltip.Hiding += () => UnselectMessage.Invoke();
		}

		public MessagesDataModel DataModel { get; private set; }

		public IDataViewBinding DataViewBinding
		{
			set { _tableNode.Binding = value; }
		}

		public IMessageMenu MessageMenu => _messageMenuTooltip;

		public bool Enable
		{
			get { return Content.Visible; }
			set { Content.Visible = value; }
		}

		/// <summary>
		/// Both events start with an empty handler, so they can be invoked without a null check.
		/// </summary>
		public event Action<MessageViewModel, Vector2D> MessageClicked = (a,b) => { };
		public event Action UnselectMessage = () => { };

		public void ChangeParameters(int fontSize, bool emoticonsEnabled)
		{
			// Parameters are set before the binding is reset so that the rebuilt rows use the new
			// values.
			DataModel.SetParameters(fontSize, emoticonsEnabled);
			// For rebuild all data model.
			var dataBinding = _tableNode.Binding;
			_tableNode.Binding = null;
			_tableNode.Binding = dataBinding;
		}

		public void ShowMessageMenu(ContainerNode container, MessageModel model, UserAvatarViewModel avatarModel, Vector2D point)
		{
			_messageMenuTooltip.WithData(model, avatarModel);
			_messageMenuTooltip.ShowInWorldPosition(container, point);
		}

		/// <summary>
		/// Both glyph maps are disposed, the loaded one and the custom map built from it.
		/// </summary>
		protected override void OnDispose()
		{
			_glyphMap.Dispose();
			_messageGlyphMap.Dispose();
			_messageMenuTooltip.Dispose();
			base.OnDispose();
		}

		/// <summary>
		/// Runs on the game thread through MarshalAsync and pulls back a scroll offset that now
		/// lies past the content limit. Example: content 500 high in a 300 viewport gives a limit
		/// of 200, so an offset of 250 becomes 200 while 150 is kept. The horizontal offset is
		/// reset to 0 only when this clamp happens.
		/// </summary>
		private void DataModelOnRowsInserted(int i, int i1)
		{
			_tableNode.Game.MarshalAsync(() =>
			{
				int verticalContentLimit = Math.Max(0, _tableNode.ContentSize.Height - _tableNode.ViewportSize.Height);
				if (_tableNode.ContentOffset.Y > verticalContentLimit)
				{
					_tableNode.ContentOffset = new Vector2D(0, Math.Min(_tableNode.ContentOffset.Y, verticalContentLimit));
				}
			});
		}

		private void OnPointTouchUp(Vector2D point)
		{
			// Taps are ignored while the message menu is open.
			if (DataModel != null && !_messageMenuTooltip.IsActive)
			{
				// The touch point is moved into content coordinates by adding the scroll offset
				// before the row and column are looked up. An invalid index is dropped.
				int column = _tableNode.ColumnAt((int) (point.X + _tableNode.ContentOffset.X));
				int row = _tableNode.RowAt((int) (point.Y + _tableNode.ContentOffset.Y));
				Index index = DataModel.Index(row, column);
				if (index.IsValid)
				{
					var item = DataModel.GetData(index);
					// The handler receives the tap point converted to world coordinates.
					MessageClicked.Invoke(item, _tableNode.CalculateLocalToWorld(point));
				}
			}
		}

		protected override void InitializeComponents()
		{
			// The scroll container is looked up under the mask, the scroll bar under its own
			// container and the content under the scroll container.
			_mask = _rootNode.FindById<RasterizerNode>("mask");
			_slider_container = _rootNode.FindById<ControlNode>("slider_container");
			_scroll_bar_container = _rootNode.FindById<ControlNode>("scroll_bar_container");
			_scroll_container = _mask.FindById<ControlNode>("scroll_container");
			_scroll_bar = _scroll_bar_container.FindById<SpriteScrollBarNode>("scroll_bar");
			_content = _scroll_container.FindById<ControlNode>("content");

			base.InitializeComponents();
		}
	}
}
