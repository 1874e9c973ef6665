/*
 * Popup shown when the saga is complete, closed only by "btn_ok" with Unit.Nothing, with the back
 * button ignored. The "show" state plays on each show. HideAsync plays "hide" and returns when it
 * finishes, without closing the popup.
 */
using BB.Assets;
using BB.Features.Utils.Showing.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Threading.Tasks;

namespace BB.Features.HiddenObjects.Minigame.Saga.Views
{
    internal class HiddenObjectsSagaCompletePopupView : PopupViewBase<Unit>,
                                                        IHiddenObjectsSagaCompletePopupView
    {
        private readonly IControlComponentHolder _popupStates;

        public HiddenObjectsSagaCompletePopupView(ContainerNode rootNode,
                                                  IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _popupStates =
                _rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");

            HandleCloseButton(_rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_ok"), Unit.Nothing);
            IgnoreBackButton();
        }

        /// <summary>
        /// Only animates; callers close the popup through the OK button.
        /// </summary>
        public Task HideAsync()
        {
            return _popupStates.ToStateAsync("hide");
        }

        protected override void OnShowed()
        {
            _popupStates.ToState("show");
            base.OnShowed();
        }
    }
}
