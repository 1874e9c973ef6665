/*
 * A control for the active wild-daub icon, whose scene is loaded from the wild_active.object
 * resource named in its SceneResource attribute. It adds no behaviour to UiControl, and its
 * InitializeComponents only calls the base.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Features.PowerUps.Views
{
    [SceneResource("builtin/bingo/bingo_modules/power_ups/wild_daub", "wild_active.object")]
    public class ActiveWildDaubPowerUpIconView : UiControl, IActiveWildDaubPowerUpIconView
    {
        public ActiveWildDaubPowerUpIconView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
        }

        protected override void InitializeComponents()
        {
            base.InitializeComponents();
        }
    }
}
