/*
 * Popup without animation states that closes only through its btn_ok button; the back button is
 * ignored.
 */
using BB.Assets;
using BB.MonosyneExt;
using ContentSystem;
using ContentSystem.Scenes;
using BB.Controllers;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.SaveUpGame.Common.Resources.Views.Popups
{
    internal class SaveUpStaticPopupView : PopupViewBase<Unit>, ISaveUpStaticPopupView
    {
        public SaveUpStaticPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_ok"));

            IgnoreBackButton();
        }
    }
}
