/*
 * Popup announcing that the leaderboard is unlocked. Its go button, also reachable with Enter when
 * keyboard settings allow, plays the hide state on the popup's state holder and then closes with
 * no result value.
 */
namespace BB.Features.Chef.Popup.Main.CookingFlow.LeaderBoardUnlocked
{
    using BB.Assets;
    using BB.Features.Utils;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;

    internal class LeaderBoardUnlockedPopup : Popup<Monosyne.Unit>, ILeaderBoardUnlockedPopup
    {
        private readonly IControlComponentHolder _popupStates;
        private readonly AbstractButtonNode _goButton;

        public LeaderBoardUnlockedPopup(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindById<IControlComponentHolder>("popup_states");
            _goButton = rootNode.FindById<AbstractButtonNode>("button_go");
            _goButton.Clicked += OnGoButtonClicked;
            _goButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        protected override void OnDispose()
        {
            // Removes the handler in case the popup is disposed before the button is clicked.
            _goButton.Clicked -= OnGoButtonClicked;
            base.OnDispose();
        }

        private async void OnGoButtonClicked()
        {
            // Unsubscribes first, so repeated clicks during the hide animation cannot start a
            // second hide or close.
            _goButton.Clicked -= OnGoButtonClicked;

            await _popupStates.ToStateAsync("hide");
            DoClose(Monosyne.Unit.Nothing);
        }
    }
}
