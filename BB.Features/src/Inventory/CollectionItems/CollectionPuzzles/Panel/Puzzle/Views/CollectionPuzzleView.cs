/*
 * Wraps a puzzle scene node: the constructor finds the "blink" state holder, the "piece_bounds"
 * node and the numbered piece nodes once, and wraps each piece node in a piece component keyed by
 * its number. Each by-id method forwards to one piece component, so callers drive show, hide,
 * amount, gift box, highlight and collect-animation states piece by piece. A click on any piece is
 * re-raised through the single PieceClicked event with that piece's number. The complete blink is
 * a scene state on the separate "blink" holder, not on any piece.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Features.Assets;
using BB.Features.Models.Collections;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Common.Nodes.Params;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Puzzle.Views
{
    /// <summary>
    /// Pieces are numbered from 1 in the order the scene's "puzzle_piece_N" nodes are found; the
    /// by-id methods index by this number and throw on a number that was not found.
    /// </summary>
    public class CollectionPuzzleView : UiControl, ICollectionPuzzleView
    {
        /// <summary>
        /// ShowCompleteBlink only moves this holder to "show"; nothing in this class moves it to
        /// another state.
        /// </summary>
        private readonly IControlComponentHolder _completeBlinkStates;
        private readonly AbstractNode _pieceBoundsNode;
        /// <summary>
        /// Keys run from 1 to the number of pieces found with no gaps, because id starts at 1 and
        /// grows by one for each piece, e.g. three pieces give keys 1, 2 and 3.
        /// </summary>
        private readonly Dictionary<int, CollectionPuzzlePieceComponent> _puzzlePieces = 
            new Dictionary<int, CollectionPuzzlePieceComponent>();
        
        /// <summary>
        /// Starts with an empty delegate so raising it needs no null check when nobody has
        /// subscribed.
        /// </summary>
        public event Action<int> PieceClicked = delegate { };
        
        public CollectionPuzzleView(
            ContainerNode rootNode, 
            IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _completeBlinkStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("blink");
            _pieceBoundsNode = _rootNode.FindByIdAndVerify<AbstractNode>("piece_bounds");
            
            // Starts at index 1, so piece numbers are 1-based.
            var puzzlePieces = _rootNode.FindByIndexFormat<ContainerNode>("puzzle_piece_{0}", 1).ToList();
            var id = 1;
            foreach (var puzzlePiece in puzzlePieces)
            {
                var puzzlePieceComponent = new CollectionPuzzlePieceComponent(puzzlePiece, id);
                // The component reports the number it was built with, so the event carries the
                // same key that the by-id methods take.
                puzzlePieceComponent.Clicked += (number) =>
                {
                    PieceClicked(number);
                };
                
                _puzzlePieces.Add(id, puzzlePieceComponent);
                id += 1;
            }
        }
        
        /// <summary>
        /// The size comes from the "piece_bounds" node, not from any one piece.
        /// </summary>
        public Size GetPieceSize()
        {
            // The bounding rect is read on each call rather than stored, so the size follows the
            // bounds node as it is when called.
            return new Size(_pieceBoundsNode.BoundingRect.Width, _pieceBoundsNode.BoundingRect.Height);
        }
        
        public ContainerNode GetPieceById(int id)
        {
            return _puzzlePieces[id].Content;
        }
        
        public void ShowPieceById(int id)
        {
            _puzzlePieces[id].Show();
        }
        
        public void ShowCollectAnimationById(int id)
        {
            _puzzlePieces[id].ShowCollectAnimation();
        }

        public void ShowHardToGetById(int id)
        {
            _puzzlePieces[id].ShowHardToGet();
        }

        public void ShowPieceAmountById(int id)
        {
            _puzzlePieces[id].ShowAmount();
        }
        
        public void ShowGiftBoxById(int id)
        {
            _puzzlePieces[id].ShowGiftBox();
        }
        
        public void HideGiftBoxById(int id)
        {
            _puzzlePieces[id].HideGiftBox();
        }
        
        public void SetPieceAmountById(int id, long amount)
        {
            _puzzlePieces[id].SetAmount(amount);
        }
        
        public void HidePieceById(int id)
        {
            _puzzlePieces[id].Hide();
        }
        
        public void HidePieceWithPreviewById(int id)
        {
            _puzzlePieces[id].HideWithPreview();
        }

        public void HidePieceAmountById(int id)
        {
            _puzzlePieces[id].HideAmount();
        }
        
        public void ShowCompleteBlink()
        {
            // The scene's "blink" holder must define a state named "show".
            _completeBlinkStates.ToState("show");
        }

        public void ShowPieceHighlightById(int id)
        {
            _puzzlePieces[id].ShowHighlightState();
        }
        
        public void HidePieceHighlightById(int id)
        {
            _puzzlePieces[id].HideHighlightState();
        }
    }
}
