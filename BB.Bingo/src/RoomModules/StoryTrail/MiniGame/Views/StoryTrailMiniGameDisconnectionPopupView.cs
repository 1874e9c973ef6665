/*
 * Popup shown after a mini-game disconnection; it displays a progress item count and closes with
 * no result when continue is pressed. Its show and hide hooks run the base behaviour first and
 * then switch the popup node's animation state.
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

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal class StoryTrailMiniGameDisconnectionPopupView : Popup<Unit>, IStoryTrailMiniGameDisconnectionPopupView
    {
        private readonly IControlComponentHolder _popupStates;
        private readonly AbstractTextRendererNode _progressItemsCountText;

        public StoryTrailMiniGameDisconnectionPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");
            _progressItemsCountText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("value_txt");
            var button = _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_continue");
            // Pressing continue closes the popup with Unit.Nothing; Enter triggers it only when
            // the keyboard settings allow.
            HandleCloseButton(button, Unit.Nothing);
            button.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }
        
        public void SetProgressItemsCount(int count)
        {
            // Shows the count as plain digits, so 12 becomes "12".
            _progressItemsCountText.SetText(count.ToString());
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
