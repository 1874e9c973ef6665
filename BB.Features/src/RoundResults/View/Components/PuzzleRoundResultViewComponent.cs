/*
 * Adapts a collection puzzle panel to the round-result collection-table interface. Its content is
 * the panel's puzzle view, each won item reveals and highlights its piece, and a completion blink
 * plays once when every piece is shown. The city level slider members do nothing, and disposing
 * the component disposes the panel.
 */
namespace BB.Features.RoundResults.View.Components
{
    using BB.Assets;
    using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel;
    using BB.Features.Inventory.CollectionItems.Views;
    using Monosyne;
    using Monosyne.Scene.V3;

    public class PuzzleRoundResultViewComponent : ContentViewBase, ICollectionsTableRoundResultViewComponent
    {
        private readonly ICollectionPuzzlePanel _collectionPanel;
        private readonly ContainerNode _content;
        /// <summary>
        /// Guards the completion blink, so wins after completion do not play it again.
        /// </summary>
        private bool _isPuzzleBlinkShowed = false;

        public PuzzleRoundResultViewComponent(ICollectionPuzzlePanel collectionPuzzlePanel)
        {
            _collectionPanel = collectionPuzzlePanel;
            _content = _collectionPanel.GetPuzzleViewContent();
        }

        public Size CollectionViewSize => _collectionPanel.GetPuzzlePieceSize();
        
        public override ContainerNode Content => _content;

        public void MarkWonItem(int id, long amount)
        {
            // The async reveal starts without being awaited, so the highlight and the completion
            // check run right after it is started.
            _collectionPanel.ShowPuzzlePieceByCollectionIdAsync(id, amount);
            _collectionPanel.ShowPieceHighlightByCollectionId(id);
            if (_collectionPanel.IsAllPuzzlePiecesShowed() && !_isPuzzleBlinkShowed)
            {
                _collectionPanel.ShowPuzzleCompleteBlink();
                _isPuzzleBlinkShowed = true;
            }
        }

        public Vector2D GetItemTargetPosition(int id)
        {
            // Returns Vector2D.Zero when no piece matches the id.
            return _collectionPanel.TryGetPuzzlePieceByCollectionId(id, out var pieceNode) ? pieceNode.TransformModel.WorldTransform.Position : Vector2D.Zero;
        }

        /// <summary>
        /// Every item shares the piece size; the id is not used.
        /// </summary>
        public Size GetItemTargetSize(int id) => CollectionViewSize;

        public bool TryGetCityLevelsSliderBarView(out ICityLevelSliderView cityLevelSliderView)
        {
            cityLevelSliderView = default;
            return false;
        }

        public void SetSliderView(ICityLevelSliderView sliderView) { }

        protected override void OnDispose()
        {
            _collectionPanel.Dispose();
        }
    }
}
