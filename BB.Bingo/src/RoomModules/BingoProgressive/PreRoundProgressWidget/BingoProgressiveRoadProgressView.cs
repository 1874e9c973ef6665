/*
 * Shows road progress on a progress bar found by id. The bar's minimum is always 0 and the caller
 * supplies the current value and maximum, for example value 40 and max 100 fill it to 40 percent.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget
{
    internal class BingoProgressiveRoadProgressView : UiControl, IBingoProgressiveRoadProgressView
    {
        private readonly ProgressBarNode _progressNode;
        
        public BingoProgressiveRoadProgressView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _progressNode = rootNode.FindById<ProgressBarNode>("road_progress");
        }
        
        public void SetProgress(float value, float max)
        {
            _progressNode.Numeric.SetValues(0, value, max);
        }
    }
}
