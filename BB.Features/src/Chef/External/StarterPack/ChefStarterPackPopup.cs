/*
 * Chef starter pack popup that plays its intro states, then closes with a result that reports
 * whether the share checkbox was ticked. The base popup calls OnShowing and OnShowed around its
 * appearance: the main animation starts first, and the share and button containers start only once
 * the popup is shown. The close button, and the Enter key when keyboard settings allow it, ends
 * the popup.
 */
using BB.Assets;
using BB.Features.Communication;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.External.StarterPack
{
    internal class ChefStarterPackPopup : Popup<ChefStarterPackPopupResult>, IChefStarterPackPopup
    {
        private readonly CheckBoxNode _shareCheckbox;
        private readonly ButtonNode _closeButton;

        private readonly IControlComponentHolder _animationStates;
        private readonly IControlComponentHolder _shareStates;
        private readonly IControlComponentHolder _buttonStates;
        private readonly AuthenticatedSession _authenticatedSession;

        public ChefStarterPackPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings,
            AuthenticatedSession authenticatedSession)
            : base(rootNode, contentManager)
        {
            _animationStates = rootNode.FindById<IControlComponentHolder>("anim_container");
            _shareStates = rootNode.FindById<IControlComponentHolder>("share_container");
            _buttonStates = rootNode.FindById<IControlComponentHolder>("button_container");
            _closeButton = rootNode.FindById<ButtonNode>("button");
            _shareCheckbox = rootNode.FindById<CheckBoxNode>("cb_share");

            _closeButton.Clicked += OnContinueClicked;

            _authenticatedSession = authenticatedSession;

            _closeButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        protected override void OnShowing()
        {
            _animationStates.ToState("start");
        }

        protected override void OnShowed()
        {
            // The share block is started only when the session supports sharing; otherwise it
            // stays in its initial state while the button still appears.
            if (_authenticatedSession.SupportsSharing)
            {
                _shareStates.ToState("start");
            }

            _buttonStates.ToState("start");
        }

        private void OnContinueClicked()
        {
            // Unsubscribing first means a second click cannot call DoClose again.
            _closeButton.Clicked -= OnContinueClicked;

            // The checkbox is read even when the share block was never started.
            var result = _shareCheckbox.Checked
                ? ChefStarterPackPopupResult.CheckboxChecked
                : ChefStarterPackPopupResult.CheckboxUncheked;

            DoClose(result);
        }
    }
}
