/*
 * Shows a quest tile's progress: finds the value text node and the progress bar under the tile
 * root and fills both from one progress model.
 */
using BB.Assets;
using BB.Features.QuestsV2.QuestsScreen.Models;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views.Components.TileTable;
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Logic;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.QuestsV2.QuestsScreen.Views.Components
{
    internal class QuestTileProgressBarComponent : IQuestTileProgressBarComponent
    {
        private readonly AbstractTextRendererNode _progressBarText;
        private readonly ProgressBarNode _progressBarNode;

        public QuestTileProgressBarComponent(ContainerNode rootNode)
        {
            _progressBarText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("progress_value");
            _progressBarNode = rootNode.FindByIdAndVerify<ProgressBarNode>("progress");
        }

        public void SetupProgress(QuestTileProgressBarModel tileProgressBarModel)
        {
            // The bar's maximum comes from the goal and its value from the current count. The
            // label reads current over goal: Current 3 and Goal 5 give "3/5".
            _progressBarNode.Numeric.Max = tileProgressBarModel.Goal;
            _progressBarNode.Numeric.Value = tileProgressBarModel.Current;
            _progressBarText.SetText(tileProgressBarModel.Current + "/" + tileProgressBarModel.Goal);
        }
    }
}
