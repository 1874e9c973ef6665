/*
 * Drives the confirmation popup's node states and maps its buttons to a result. The constructor
 * finds the state holders and buttons by id and subscribes to their clicks. Use gives UseNow, and
 * both cancel and close give Cancel through DoClose. Show and hide are async state changes of the
 * "popup" holder, and OnDispose unsubscribes the handlers before the base dispose.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.CollectionPass.ConfirmationPopup.Popup
{
    public class CollectionPassConfirmationPopup : Popup<CollectionPassConfirmationPopupResult>,
        ICollectionPassConfirmationPopup
    {
        private readonly IControlComponentHolder _popupStates;

        private readonly IControlComponentHolder _textStates;

        private readonly AbstractButtonNode _useNowButton;

        private readonly AbstractButtonNode _cancelButton;

        private readonly AbstractButtonNode _closeButton;

        public CollectionPassConfirmationPopup(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // FindByIdAndVerify is used for each node, so every id must exist in the popup asset.
            _popupStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");
            _textStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("text");
            _useNowButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("use_btn");
            _cancelButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("cancel_btn");
            _closeButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn");

            _useNowButton.Clicked += OnUseNowButtonClick;
            _cancelButton.Clicked += OnCancelButtonClick;
            // The close button is treated the same as cancel.
            _closeButton.Clicked += OnCancelButtonClick;
        }

        public void SetDuplicateText()
        {
            // The state name must match the asset's state name exactly as written.
            _textStates.ToState("dublicate_item");
        }

        public void DisableUseButton()
        {
            // Only changes the button's visual state to "disabled"; the click handler stays
            // subscribed.
            _useNowButton.ToState("disabled");
        }

        public Task ShowAsync()
        {
            return _popupStates.ToStateAsync("show");
        }

        public Task HideAsync()
        {
            return _popupStates.ToStateAsync("hide");
        }

        protected override void OnDispose()
        {
            // Unsubscribed first, so a click during base disposal can't call DoClose.
            _useNowButton.Clicked -= OnUseNowButtonClick;
            _cancelButton.Clicked -= OnCancelButtonClick;
            _closeButton.Clicked -= OnCancelButtonClick;
            base.OnDispose();
        }

        private void OnCancelButtonClick()
        {
            DoClose(CollectionPassConfirmationPopupResult.Cancel);
        }

        private void OnUseNowButtonClick()
        {
            DoClose(CollectionPassConfirmationPopupResult.UseNow);
        }
    }
}
