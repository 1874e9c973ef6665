/*
 * Shared state of a painter list item: a selection flag, a disabled flag and a click event raised
 * only while the item is enabled. IsProcessed records whether a view has already rendered the
 * current flags; changing either flag clears it, and MarkProcessed sets it.
 */
using System;
using BB.Features.Coloring.Common.Models.Palette;

namespace BB.Features.Coloring.Common.DrawingEditor.Painters.ViewModels
{
    internal abstract class ColoringPainterViewModelBase
    {
        public abstract ColoringPainterModelBase GetPainter();

        public Boolean IsProcessed { get; private set; }

        private Boolean _isSelected;
        public Boolean IsSelected
        {
            get => _isSelected;
            set => SetData(ref _isSelected, value);
        }

        private Boolean _isDisabled;
        public Boolean IsDisabled
        {
            get => _isDisabled;
            set => SetData(ref _isDisabled, value);
        }

        /// <summary>
        /// Starts with an empty handler, so it can be raised without a null check.
        /// </summary>
        public event Action<ColoringPainterViewModelBase> Clicked = _ => {};

        public void TryDoClick()
        {
            if (!IsDisabled)
            {
                Clicked(this);
            }
        }

        public void MarkProcessed()
        {
            IsProcessed = true;
        }

        private void SetData(ref Boolean target, Boolean value)
        {
            // Only a real change clears IsProcessed; setting IsSelected to true twice keeps it.
            if (target != value)
            {
                target = value;
                IsProcessed = false;
            }
        }
    }
}
