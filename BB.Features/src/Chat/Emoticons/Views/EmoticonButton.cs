/*
 * A momentary button that shows one emoticon inside a color-correction node and reports clicks
 * with the touch location. It reacts both to its own widget state and to the view model's state.
 * Any state but Available dims it to half alpha, and hover brightens it through a color offset
 * applied to content given to SetContent.
 */
using System;
using Monosyne;
using Monosyne.Events;
using Monosyne.Graphics.Effects;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chat.Emoticons.Views
{
    internal class EmoticonButton : ButtonNode
    {
        private static readonly Color NormalColor = Color.White;
        /// <summary>
        /// Alpha 128 of 255 leaves unavailable emoticons about half transparent.
        /// </summary>
        private static readonly Color DisabledColor = new Color(255, 255, 255, 128);
        private static readonly ColorF HoverOffsetColor = new ColorF(new Color(20, 20, 20));
        private static readonly ColorF NormalOffsetColor = new ColorF(new Color(0, 0, 0, 0));

        private readonly EmoticonViewModel _emoticonViewModel;

        private readonly ColorCorrectionNode _colorCorrectionNode;
        private bool _isDisabled;


        public event Action<Point, EmoticonViewModel> EmoticonClicked = (a, b) => { };


        public EmoticonButton(Game game, EmoticonViewModel emoticonViewModel) : base(game, ToggleMode.Momentary)
        {
            _emoticonViewModel = emoticonViewModel;
            StateChanged += OnStateChanged;
            _colorCorrectionNode = new ColorCorrectionNode(game, ColorOptions.ColorTransform);
            // The effect includes the color-offset mask, which the hover tint set in
            // OnStateChanged relies on.
            _colorCorrectionNode.RenderStates.Effect = game.RenderSupport.EffectFactory.CreateEffect(VertexColor.InterfaceMask | ColorOffset.InterfaceMask);
            AddChild(_colorCorrectionNode);
            _emoticonViewModel.StateChanged += EmoticonViewModelOnStateChanged;
            // Applies the initial state at once, because the view model raises StateChanged only
            // on later changes.
            EmoticonViewModelOnStateChanged();
        }


        public void SetContent(AbstractNode node)
        {
            _colorCorrectionNode.AddChild(node);
        }


        // @formatter:off 
        protected override void OnTouch(AbstractTouchEvent e)
        {
            // A touch down checks the button, and moving keeps it checked only while inside its
            // bounds. A release fires EmoticonClicked only if the button is still checked, so
            // dragging off and then releasing cancels the click. Every touch event is accepted,
            // including unmatched ones.
            switch (e)
            {
                case TouchEvent touch:
                    Checked = true;
                    break;
                case CancelTouchEvent cancelTouch:
                    Checked = false;
                    break;
                case MoveEvent move:
                    Checked = IsInPoint(move.MoveTouch.Location);
                    break;
                case UpEvent up when Checked:
                    Checked = false;
                    EmoticonClicked(e.Touch.Location, _emoticonViewModel);
                    break;
            }

            e.Accept(this);
        }
        // @formatter:on


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Drops the subscription so the view model stops calling into a disposed button.
                _emoticonViewModel.StateChanged -= EmoticonViewModelOnStateChanged;
            }

            base.Dispose(disposing);
        }
        

        private void EmoticonViewModelOnStateChanged()
        {
            // Every state other than Available, including Purchasable and LevelLocked, counts as
            // disabled.
            _isDisabled = _emoticonViewModel.State != EmoticonState.Available;
            OnStateChanged((int) WidgetState);
        }


        private void OnStateChanged(int i)
        {
            var state = (WidgetState) i;

            TransformModel.Color = _isDisabled ? DisabledColor : NormalColor;
            
            switch (state)
            {
                case WidgetState.Normal:
                    _colorCorrectionNode.ColorCorrectionModel.ColorOffset = NormalOffsetColor;
                    break;
                case WidgetState.Hover:
                    _colorCorrectionNode.ColorCorrectionModel.ColorOffset = HoverOffsetColor;
                    break;
                // Matches only this exact combined flag value; any other state falls through and
                // keeps the previous offset.
                case WidgetState.Highlighted | WidgetState.Checked:
                    _colorCorrectionNode.ColorCorrectionModel.ColorOffset = NormalOffsetColor;
                    break;
            }
        }
    }
}
