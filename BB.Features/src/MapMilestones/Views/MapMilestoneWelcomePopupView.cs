/*
 * Welcome popup for map milestones. It closes through the "start_btn" button and ignores the back
 * button.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.MapMilestones.Views
{
    internal class MapMilestoneWelcomePopupView : Popup<Unit>, IMapMilestoneWelcomePopupView
    {
        #region ESTR

        public MapMilestoneWelcomePopupView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager
        ) : base(rootNode, contentManager)
        {
            var closeButton = _rootNode.FindById<ButtonNode>("start_btn");
            
            HandleCloseButton(closeButton);
            IgnoreBackButton();
        }

        #endregion
    }
}
