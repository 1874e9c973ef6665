/*
 * Base for popups shown inside an IPopupFrame. The constructor places the popup's root node into a
 * new frame, gives the frame ownership of it and turns frame close clicks into Cancel. Content
 * returns the frame's node, title and close-button calls go to the frame, and showing or hiding
 * the close button also turns back-button handling on or off.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Views.Generic
{
    public abstract class PopupWithFrame<TResult> : Popup<TResult>
    {
        private readonly IPopupFrame _frame;

        protected PopupWithFrame(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IUiFactory uiFactory) : base(rootNode, contentManager)
        {
            _frame = uiFactory.Create<IPopupFrame>(true);
            _frame.SetContent(rootNode);
            _frame.AddOwnership<ContainerNode>(rootNode);
            _frame.CloseClicked += () => Cancel();
        }

        public string Title { set => _frame.Title = value; }

        public void ShowCloseButton()
        {
            _frame.ShowCloseButton();
            HandleBackButton();
        }

        public void HideCloseButton()
        {
            _frame.HideCloseButton();
            IgnoreBackButton();
        }

        public override ContainerNode Content => _frame.Content;

        protected override void OnDispose()
        {
            _frame.RemoveContent();
            _frame.Dispose();
            base.OnDispose();
        }
    }
}
