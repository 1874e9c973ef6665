/*
 * Popup for the higher map-milestone modes. It closes through the "btn_continue" button and also
 * handles the back button, unlike the welcome and rules popups, which ignore it.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.MapMilestones.Popups
{
    public class MapMilestoneHigherModesPopup : Popup<Unit>, IMapMilestoneHigherModesPopup
    {
        #region ESTR

        public MapMilestoneHigherModesPopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager
        ) : base(rootNode, contentManager)
        {
            var continueButton = rootNode.FindById<ButtonNode>("btn_continue");
            
            HandleCloseButton(continueButton);
            HandleBackButton();
        }

        #endregion
    }
}
