/*
 * Empty UI control whose scene content comes from the background object named in its SceneResource
 * attribute. All setup runs in the base constructor.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.App.StandaloneTutorial.View
{
    [SceneResource("builtin/features/ftue/standalone/city/background", "background.object")]
    internal class StandaloneCityView : UiControl, IStandaloneCityView
    {
        public StandaloneCityView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
        }
    }
}
