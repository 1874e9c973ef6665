/*
 * Try again popup whose OK button closes it with Unit.Nothing and also responds to Enter when the
 * keyboard settings allow it.
 */
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Content;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Views
{
    internal class BeeTryAgainPopupView : Popup<Unit>, IBeeTryAgainPopupView
    {
        private readonly IControlComponentHolder _popupStates;

        private readonly AbstractTextRendererNode _livesCounter;
        private readonly IControlComponentHolder _boostStates;

        public BeeTryAgainPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings)
            : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindById<IControlComponentHolder>("no_bingo_popup");
            _livesCounter = rootNode.FindById<AbstractTextRendererNode>("tf_value");
            _boostStates = rootNode.FindById<IControlComponentHolder>("promo");

            var okButton = _rootNode.FindById<AbstractButtonNode>("ok_btn");
            HandleCloseButton(okButton, Unit.Nothing);
            okButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        public void SetLivesCount(int count)
        {
            // Shows the count as plain digits, for example 3 as "3".
            _livesCounter.SetText(count.ToString());
        }

        protected override void OnShowing()
        {
            // Base showing logic runs first, then the "no_bingo_popup" holder switches to "show"
            // each time the popup is shown.
            base.OnShowing();

            _popupStates.ToState("show");
        }

        /// <summary>
        /// Fast mode only switches the promo holder to "on"; nothing here switches it back.
        /// </summary>
        public void SetFastModeState()
        {
            _boostStates.ToState("on");
        }
    }
}
