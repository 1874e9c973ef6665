/*
 * Shows the craft level-complete popup as a state-driven view: the constructor looks up the
 * "popup_states" holder and wires "btn_collect" as the close button with Unit.Nothing as its
 * result. OnShowing switches to "show" after the base setup, and HideAsync returns a task that
 * ends when the "hide" state transition completes.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Craft.MiniGame;
using BB.Features.Utils;
using BB.Features.Utils.Showing.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Craft.MiniGame.Popups.Views
{
    internal class CraftLevelCompletePopupView : PopupViewBase<Unit>, ICraftLevelCompletePopupView
    {
        private readonly IControlComponentHolder _popupStates;

        public CraftLevelCompletePopupView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _popupStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");
            HandleCloseButton(_rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_collect"), Unit.Nothing);
            IgnoreBackButton();
        }

        public Task HideAsync() 
            => _popupStates.ToStateAsync("hide");

        protected override void OnShowing()
        {
            base.OnShowing();
            _popupStates.ToState("show");
        }
    }
}
