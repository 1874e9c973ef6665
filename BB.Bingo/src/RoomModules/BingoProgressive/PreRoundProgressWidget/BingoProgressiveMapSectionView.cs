/*
 * Wraps a loaded page node and fills its "page_progress" bar, so the milestone map can show how
 * far one map page has been completed.
 */
namespace BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget
{
    using Assets;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using Monosyne.Content;

    internal class BingoProgressiveMapSectionView : UiControl, IBingoProgressiveMapSectionView
    {
        private readonly ProgressBarNode _progressNode;

        public BingoProgressiveMapSectionView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _progressNode = _rootNode.FindById<ProgressBarNode>("page_progress");
        }

        public void SetProgress(float value, float max)
        {
            // The minimum is fixed at zero, so value and max are read as progress counted from the
            // start of the page.
            _progressNode.Numeric.SetValues(
                0.0f,
                value,
                max
                );
        }
    }
}
