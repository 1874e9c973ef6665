/*
 * Drives a milestone progress bar split into equal blocks by separator views.
 * SetProgressSeparators spreads the separators across the container width and sets the bar maximum
 * to their count, so SetProgress is measured in blocks. RemoveProgressSepartors disposes the
 * separators and clears the list. Separators can only be set again after that, because a second
 * set throws InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.MapMilestones.Views
{
    public class MilestoneProgressViewComponent: IMilestoneProgressViewComponent
    {
        private readonly ProgressBarNode _progress;
        private readonly ContainerNode _separatorsContainer;
        /// <summary>
        /// Null means no separators are set; the guard in SetProgressSeparators depends on this.
        /// </summary>
        private IReadOnlyList<IMapMilestoneProgressSeparatorView> _separators;

        public MilestoneProgressViewComponent(ProgressBarNode progress, ContainerNode separatorsContainer)
        {
            _progress = progress;
            _separatorsContainer = separatorsContainer;
        }

        public void SetProgress(int currentValue)
        {
            // The value is counted in blocks, because Max is set to the separator count.
            _progress.Numeric.Value = currentValue;
        }

        public void SetProgressSeparators(IReadOnlyList<IMapMilestoneProgressSeparatorView> separators)
        {
            if (_separators != null)
            {
                throw new InvalidOperationException("Separators are already set.");
            }

            _separators = separators;
            
            var progressWidth = _separatorsContainer.BoundingRect.Width;
            var progressBlocks = _separators.Count;
            // With a container width of 300 and 4 separators, each block is 75 wide and separators
            // sit at 0, 75, 150 and 225, so separator i marks the left edge of block i.
            var progressBlockWidth = (float)progressWidth / progressBlocks;
            _separators.ForEach((s, i) =>
            {
                // The position is rounded to whole pixels; a block width of 33.33 gives 0, 33, 67
                // and so on.
                var leftPosition = (int)Math.Round(progressBlockWidth * i);
                s.SetPosition(leftPosition, 0);
                _separatorsContainer.AddChild(s);
            });
            
            // Max equals the separator count, so a value of 2 with 4 separators fills half the
            // bar.
            _progress.Numeric.Max = progressBlocks;
        }

        public void RemoveProgressSepartors()
        {
            _separators.ForEach(s =>
            {
                _separatorsContainer.RemoveChild(s, ComponentRemoveMode.RemoveAndDispose);
            });
            // Clearing the list lets SetProgressSeparators accept a new list.
            _separators = null;
        }
    }
}
