/*
 * Ways-to-win popup for PvP. The constructor finds the popup state holder and the continue button
 * in the given node tree, and passes the back button and the continue button to the base-class
 * handlers. Show and hide only switch the holder between named states.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Enums;
using Monosyne.Scene.V3.Widgets;
using System.Threading.Tasks;

namespace BB.Features.Pvp.Core.Factories
{
    internal class PvpWaysToWinPopupView : PopupViewBase<Unit>, IPvpWaysToWinPopupView
    {
        private readonly IControlComponentHolder _popupStates;

        public PvpWaysToWinPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Both "ways_to_win_popup" and "continue_btn" must exist in the layout. The holder is
            // looked up once here and reused by ShowAsync and HideAsync.
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("ways_to_win_popup");
            HandleBackButton();
            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("continue_btn"));
        }

        public Task ShowAsync() => _popupStates.ToStateAsync("show");

        public Task HideAsync() => _popupStates.ToStateAsync("hide");
    }
}
