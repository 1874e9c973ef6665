/*
 * Holds the "counter_txt" text node of one tool slot, looked up once, and writes the tool count
 * into it through ToCommaSeparatedString. The maximized widget creates one of these for each node
 * it finds for "tool_{0}".
 */
using BB.MonosyneExt;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ObstacleTrail.PreRoundProgress.Views
{
    internal class ObstacleTrailPreRoundMaximizedToolComponent : IObstacleTrailPreRoundMaximizedToolComponent
    {
        private readonly AbstractTextRendererNode _toolsAmountText;

        public ObstacleTrailPreRoundMaximizedToolComponent(ContainerNode rootNode)
        {
            _toolsAmountText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("counter_txt");
        }

        public void SetToolsAmount(int value)
        {
            _toolsAmountText.SetText(value.ToCommaSeparatedString());
        }
    }
}
