/*
 * Slots map overlay view loaded from a scene resource, with no behaviour beyond UiControl.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.App.Tutorial.SlotsMap.Views
{
    /// <summary>
    /// The attribute names the folder and object file from which the view's scene is loaded.
    /// </summary>
    [SceneResource("builtin/hud/tutorial", "slot_map_overlay.object")]
    public class SlotsMapOverlayView : UiControl, ISlotsMapOverlayView
    {
        public SlotsMapOverlayView(ContainerNode rootNode, IHierarchicContentManager contentManager) :
            base(rootNode, contentManager)
        {
        }
    }
}
