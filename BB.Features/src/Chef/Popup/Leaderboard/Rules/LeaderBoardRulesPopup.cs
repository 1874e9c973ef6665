/*
 * Shows the leaderboard rules popup until its go button is pressed. Pressing it plays the "hide"
 * state and then closes the popup with Unit.Nothing. The Enter key can also trigger the button,
 * depending on the keyboard settings.
 */
using System;
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Leaderboard.Rules
{
    internal class LeaderBoardRulesPopup : Popup<Unit>, ILeaderBoardRulesPopup
    {
        private readonly IControlComponentHolder _popupStates;
        private readonly AbstractButtonNode _goButton;

        public LeaderBoardRulesPopup(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IPopupKeyboardSettings keyboardSettings)
            : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");
            _goButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("button_go");
            _goButton.Clicked += OnGoButtonClicked;
            _goButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        protected override void OnDispose()
        {
            // Detaching here covers a popup that is disposed without being clicked; removing a
            // handler that is not attached has no effect in C#.
            _goButton.Clicked -= OnGoButtonClicked;
            base.OnDispose();
        }

        private async void OnGoButtonClicked()
        {
            // The handler detaches itself first, so further clicks during the hide animation
            // cannot start a second hide or a second DoClose.
            _goButton.Clicked -= OnGoButtonClicked;
            await _popupStates.ToStateAsync("hide");
            DoClose(Unit.Nothing);
        }
    }
}
