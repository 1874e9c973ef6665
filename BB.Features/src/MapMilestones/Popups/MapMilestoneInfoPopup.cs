/*
 * Popup that shows milestone info and holds no data of its own. Its only wiring makes the play
 * button close it, through the same HandleCloseButton call the locked popup uses for its close
 * button.
 */
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Inventory.CityTitle.Views;
using BB.Features.MapMilestones.Views;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;

namespace BB.Features.MapMilestones.Popups
{
    public class MapMilestoneInfoPopup : Popup<Unit>, IMapMilestoneInfoPopup
    {
        public MapMilestoneInfoPopup(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            var button = _rootNode.FindByIdAndVerify<ButtonNode>("btn_play");
            HandleCloseButton(button);
        }
    }
}
