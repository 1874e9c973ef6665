/*
 * Builds a shadow overlay for pick games from a vertical black gradient. It is opaque over the top
 * and bottom 10%, fades to transparent by 20% from each edge, and is clear through the middle. The
 * gradient sits inside a ShowDependsOnAspectRatioNode, which is what Content exposes. Whether it
 * shows is therefore up to that node's aspect-ratio settings.
 */
using BB.Assets;
using BB.MonosyneExt.Scene;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.Common.Views
{
    internal class PickGameBackgroundView : ContentViewBase, IPickGameBackgroundView
    {
        private readonly ShowDependsOnAspectRatioNode _dependsOnAspectRatioNode;

        public PickGameBackgroundView(Game game)
        {
            _dependsOnAspectRatioNode = new ShowDependsOnAspectRatioNode(game, 1.7786666f, 0);
            // 255 is full opacity for the edge colour stops.
            int alpha = 255;
            var shadowNode = new LinearGradientNode(game, new[]
            {
                new ColorStepInfo(0, new Color(0, 0, 0, alpha)),        //top
                new ColorStepInfo(0.1f, new Color(0, 0, 0, alpha)),
                new ColorStepInfo(0.2f, new Color(0, 0, 0, 0)),
                new ColorStepInfo(0.8f, new Color(0, 0, 0, 0)),
                new ColorStepInfo(0.9f, new Color(0, 0, 0, alpha)),
                new ColorStepInfo(1, new Color(0, 0, 0, alpha))         //bottom
            });
            _dependsOnAspectRatioNode.Node = shadowNode;
        }
        
        public override ContainerNode Content => _dependsOnAspectRatioNode;
    }
}
