/*
 * Start popup shown before a fresh scatter game or mini game, loaded from the scatter_start object
 * in the popups package. Pressing the start button closes it with the empty Unit result.
 */
using BB.Assets;
using BB.Slots.Common.Flow.Modules.PickGame.Views;
using BB.Slots.Common.Ui.Popups;
using BB.Slots.Common.Views;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Flow.Modules.PickGame.Views
{
    [SlotResource(SlotPackages.Popups, "scatter_start.object")]
    public class PickGameStartPopup : Popup<Unit>, IPickGameStartPopup
    {
        private readonly ButtonNode _button;

        public PickGameStartPopup(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _button = Content.FindById<ButtonNode>("btn_start");
            _button.Clicked += Close;
        }

        private void Close()
        {
            DoClose(Unit.Nothing);
        }

        /// <summary>
        /// Detaches the handler added in the constructor, so the button no longer calls into the
        /// disposed popup.
        /// </summary>
        protected override void OnDispose()
        {
            _button.Clicked -= Close;
        }
    }
}
