/*
 * Builds the slots map background: a six-stop vertical colour gradient wrapped in a
 * ShowDependsOnAspectRatioNode. The wrapper node, not the gradient, is exposed as Content, so
 * adding or removing this view moves the whole pair.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Scene;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.Views;
using Monosyne.Utils;
using Monosyne.Utils.Scene;

namespace BB.App.Map.Slots
{
    public class SlotMapBackgroundView : BB.Assets.ContentViewBase
    {
        private readonly BB.MonosyneExt.Scene.ShowDependsOnAspectRatioNode _dependsOnAspectRatioNode;

        public SlotMapBackgroundView(Monosyne.Game game)
        {
            // The constructor values are passed through exactly as written.
            _dependsOnAspectRatioNode = new ShowDependsOnAspectRatioNode(game, 1.7786666f, 0);

            // The gradient is opaque at both ends (0.0 and 1.0) and fades to fully transparent by
            // 0.2 and from 0.8. The band from 0.2 to 0.8 is see-through, leaving only darker
            // edges.
            var linearGradientNode = new LinearGradientNode(game,
                                                            new[]
                                                            {
                                                                new ColorStepInfo(0.0f, new Monosyne.Color(11,  32, 95, 255)),
                                                                new ColorStepInfo(0.1f, new Monosyne.Color(11,  68, 142, 255)),
                                                                new ColorStepInfo(0.2f, new Monosyne.Color(11,  68, 142, 0)),
                                                                new ColorStepInfo(0.8f, new Monosyne.Color(11,  68, 142, 0)),
                                                                new ColorStepInfo(0.9f, new Monosyne.Color(11,  68, 142, 255)),
                                                                new ColorStepInfo(1.0f, new Monosyne.Color(11,  32, 95, 255))
                                                            },
                                                            0);     

            // Assigning the gradient as the wrapper's child is what links the two nodes.
            _dependsOnAspectRatioNode.Node = linearGradientNode;
        }

        /// <summary>
        /// Callers set draw order and parenting on this wrapper node.
        /// </summary>
        public override ContainerNode Content => _dependsOnAspectRatioNode;
    }
}
