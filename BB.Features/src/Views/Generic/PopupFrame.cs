/*
 * Provides the shared frame that popups are placed into: a title area, a content placeholder and a
 * close button. SetContent takes one popup root node at a time. It sizes the placeholder to that
 * node and centres the whole frame on the screen midpoint captured at construction. RemoveContent
 * must run before another node can be set. The title view comes from a factory and is replaced
 * whenever the current one reports it cannot show the new text. Close clicks are forwarded through
 * the CloseClicked event.
 */
using System;
using System.Threading.Tasks;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.V3.Widgets.Attributes;
using PackageAttributes;
using BB.Assets;
using BB.MonosyneExt;

namespace BB.Features.Views.Generic
{
    [SceneResource("builtin/features/popups/shared/frame", "scene.object")]
    public class PopupFrame : UiControl, IPopupFrame
    {
        private readonly IFrameTitleViewFactory _titleViewFactory;
        /// <summary>
        /// Midpoint of the current projection, read once in the constructor; later projection
        /// changes do not move popups.
        /// </summary>
        private readonly Vector2D _offset;

        private ContainerNode _popupRootNode;
        private IFrameTitleView _titleView;

        private LinearLayoutGroupNode _popup_frame;
        private LinearLayoutGroupNode _title_placeholder;
        private ControlNode _content_placeholder;
        private ButtonNode _btn_close;

        public PopupFrame(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IFrameTitleViewFactory titleViewFactory) : base(rootNode, contentManager)
        {
            _titleViewFactory = titleViewFactory;
            _offset = rootNode.Game.GetCurrentProjection().GetMidpoint();

            _btn_close.Clicked += () => CloseClicked();
        }

        /// <summary>
        /// Starts with an empty handler so the close click can invoke it even with no subscribers.
        /// </summary>
        public event Action CloseClicked = () => { };

        public string Title { set => SetTitle(value); }

        public void SetContent(ContainerNode popupRootNode)
        {
            if (_popupRootNode != null)
            {
                throw new InvalidOperationException("You should remove previously added content first");
            }

            popupRootNode.TransformModel.Position = Vector2D.Zero;
            popupRootNode.TransformModel.Origin = Vector2D.Zero;
            // The deltas measure how much larger the frame is than its placeholder, and they must
            // be read before the placeholder is resized below.
            var contentDeltaWidth = Content.BoundingRect.Width - _content_placeholder.BoundingRect.Width;
            var contentDeltaHeitht = Content.BoundingRect.Height - _content_placeholder.BoundingRect.Height;
            var popupSize = popupRootNode.BoundingRect;
            _content_placeholder.BoundingRect = popupSize;

            _content_placeholder.AddChild(popupRootNode);
            _popupRootNode = popupRootNode;

            // Centres the frame at its enlarged size, rounded up. Example: midpoint (640, 360), a
            // 600x400 popup and 40x40 deltas give a 640x440 frame at X = 640 - 320 = 320, Y = 360
            // - 220 = 140.
            var popupRootNodeX = (float)Math.Ceiling(_offset.X - (popupSize.Width + contentDeltaWidth) / 2f);
            var popupRootNodeY = (float)Math.Ceiling(_offset.Y - (popupSize.Height + contentDeltaHeitht) / 2f);

            Content.TransformModel.Position = new Vector2D(popupRootNodeX, popupRootNodeY);
            Content.BoundingRect = new Rectangle(popupSize.X, popupSize.Y, popupSize.Width + contentDeltaWidth, popupSize.Height + contentDeltaHeitht);
        }

        public void RemoveContent()
        {
            _content_placeholder.RemoveChild(_popupRootNode);
            _popupRootNode = null;
        }

        public void ShowCloseButton()
        {
            _btn_close.Visible = true;
        }

        public void HideCloseButton()
        {
            _btn_close.Visible = false;
        }

        private void SetTitle(string text)
        {
            // A title view is reused only while it reports support for the new text; otherwise a
            // fresh one replaces it.
            if (_titleView == null || !_titleView.IsSupported(text))
            {
                CreateTitleView(text);
            }

            _titleView.Title = text;
        }

        private void CreateTitleView(string text)
        {
            if (_titleView != null)
            {
                // The old view is released and detached before the factory builds its replacement.
                _title_placeholder.RemoveOwnership(_titleView);
                _title_placeholder.RemoveChild(_titleView.Content);
            }

            _titleView = _titleViewFactory.Create(text);
            // The title content must be a LinearLayoutGroupNode at runtime, or this cast throws
            // InvalidCastException.
            _title_placeholder.AddLayoutElementAsChild<LinearLayoutGroupNode>((LinearLayoutGroupNode)(object)_titleView.Content);
            _title_placeholder.AddOwnership(_titleView);
        }

        private void Btn_close_Up()
        {
            _btn_close.StateMachine.SendEvent("up");
        }

        private Task Btn_close_Up_Async()
        {
            return SendEventAsync(_btn_close, "up");
        }

        protected override void InitializeComponents()
        {
            _popup_frame = _rootNode.FindById<LinearLayoutGroupNode>("popup_frame");
            _title_placeholder = _popup_frame.FindById<LinearLayoutGroupNode>("title_placeholder");
            _content_placeholder = _popup_frame.FindById<ControlNode>("content_placeholder");
            _btn_close = _popup_frame.FindById<ButtonNode>("btn_close");
            base.InitializeComponents();
        }
    }
}
