/*
 * Scene-backed view for the standalone city background; it adds no behaviour beyond the UiControl
 * base it is built on.
 */
using PackageAttributes;
using BB.Assets;
using Monosyne.Scene.V3;

namespace BB.App.StandaloneRound.View
{
    [SceneResource("builtin/features/ftue/standalone/city/background", "background.object")]
    internal class StandaloneCityView : UiControl, IStandaloneCityView
    {
        public StandaloneCityView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {

        }
    }
}
