/*
 * Popup that shows a count of kicks left and closes with Unit.Nothing when its continue button is
 * pressed. Showing and hiding run the base logic first, then switch the "popup" state holder to
 * "show" or "hide".
 */
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    internal class WomenSoccerMiniGameDisconnectionPopupView : Popup<Unit>, IWomenSoccerMiniGameDisconnectionPopupView
    {
        private readonly IControlComponentHolder _popupStates;
        private readonly AbstractTextRendererNode _ballsCountText;

        public WomenSoccerMiniGameDisconnectionPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager,
                IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");
            _ballsCountText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("value_txt");

            AbstractButtonNode okButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_continue");
            HandleCloseButton(okButton, Unit.Nothing);
            // Enter also triggers the continue button, but only when the keyboard settings ask for
            // it.
            okButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        public void SetKickLeft(int count)
        {
            // Uses plain ToString with no digit grouping, unlike the target value view, which
            // formats through ToCommaSeparatedString.
            _ballsCountText.SetText(count.ToString());
        }

        protected override void OnShowing()
        {
            base.OnShowing();
            _popupStates.ToState("show");
        }

        protected override void OnHiding()
        {
            base.OnHiding();
            _popupStates.ToState("hide");
        }
    }
}
