/*
 * Wraps the node tree of one puzzle piece. The constructor looks up, by id, the state holders for
 * the piece, the hard-to-get marker, the amount badge and its colour, the gift icon, the particle
 * effect and the highlight, plus the amount text and the button. Each public method only switches
 * one or more of these holders to a named state or writes the text. The class keeps no state of
 * its own, so for any holder the last call wins.
 */
using System;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Puzzle.Views
{
    public class CollectionPuzzlePieceComponent
    {
        private readonly IControlComponentHolder _pieceStates;
        private readonly IControlComponentHolder _hardToGetStates;
        private readonly IControlComponentHolder _amountStates;
        private readonly IControlComponentHolder _amountColorStates;
        private readonly IControlComponentHolder _giftBoxStates;
        private readonly IControlComponentHolder _particlesVfxStates;
        private readonly IControlComponentHolder _highlightStates;
        private readonly AbstractTextRendererNode _amountText;
        
        public event Action<int> Clicked = delegate { };
        
        public readonly ContainerNode Content;
        
        /// <summary>
        /// The root must contain every id looked up below. Each button click raises Clicked with
        /// the puzzleNumber given here, which stays fixed for the component's lifetime.
        /// </summary>
        public CollectionPuzzlePieceComponent(ContainerNode root, int puzzleNumber)
        {
            _pieceStates = root.FindByIdAndVerify<IControlComponentHolder>("piece_state");
            _hardToGetStates = root.FindByIdAndVerify<IControlComponentHolder>("hard_to_get");
            _amountStates = root.FindByIdAndVerify<IControlComponentHolder>("piece_amount_badge");
            _amountColorStates = root.FindByIdAndVerify<IControlComponentHolder>("color_badge");
            _giftBoxStates = root.FindByIdAndVerify<IControlComponentHolder>("gift_icon");
            _particlesVfxStates = root.FindByIdAndVerify<IControlComponentHolder>("stars_anim");
            _highlightStates = root.FindByIdAndVerify<IControlComponentHolder>("highlight");
            
            _amountText = root.FindByIdAndVerify<AbstractTextRendererNode>("tf_piece_amount");

            var button = root.FindByIdAndVerify<AbstractButtonNode>("puzzle_btn");
            button.Clicked += () => Clicked(puzzleNumber);
            
            Content = root;
        }
        
        public void Show()
        {
            _pieceStates.ToState("show");
        }
        
        /// <summary>
        /// Drives three holders together: the piece animates in, the particle effect plays and the
        /// amount badge animates in.
        /// </summary>
        public void ShowCollectAnimation()
        {
            _pieceStates.ToState("show_anim");
            _particlesVfxStates.ToState("show");
            _amountStates.ToState("show_anim");
        }
        
        /// <summary>
        /// Also switches the amount badge's colour holder, so the badge is recoloured as well as
        /// the marker being shown.
        /// </summary>
        public void ShowHardToGet()
        {
            _hardToGetStates.ToState("show_htg");
            _amountColorStates.ToState("htg");
        }
        
        public void ShowGiftBox()
        {
            _giftBoxStates.ToState("show_gift");
        }
        
        public void HideGiftBox()
        {
            _giftBoxStates.ToState("hide");
        }
        
        public void ShowAmount()
        {
            _amountStates.ToState("show_static");
        }

        /// <summary>
        /// Writes the number as plain text; badge visibility is controlled separately by ShowAmount
        /// and HideAmount.
        /// </summary>
        public void SetAmount(long amount)
        {
            _amountText.SetText($"{amount}");
        }
        
        /// <summary>
        /// Hide and HideWithPreview are alternative hidden states of the same piece holder, so a
        /// later Show replaces either one.
        /// </summary>
        public void Hide()
        {
            _pieceStates.ToState("hide");
        }
        
        public void HideWithPreview()
        {
            _pieceStates.ToState("hide_preview");
        }
        
        public void HideAmount()
        {
            _amountStates.ToState("hide_static");
        }
        
        public void ShowHighlightState()
        {
            _highlightStates.ToState("show_highlight");
        }
        
        /// <summary>
        /// Returns the highlight holder to its default state rather than to a separate hidden
        /// state.
        /// </summary>
        public void HideHighlightState()
        {
            _highlightStates.ToState("default");
        }
    }
}
