/*
 * Internal horizontal scroll area: it raises left, right and scroll events, scrolls by an integer
 * offset, centers using a caller-supplied coefficient function and is configured from parameters.
 */
using System;

using BB.Features.Views.Components.Parameters;

namespace BB.Features.Views.Components
{
    internal interface IScrollAreaComponent
    {
        event Action LeftButtonClicked;
        event Action RightButtonClicked;
        event Action ScrolledHorizontally;

        void ScrollHorizontal(int xOffset);

        void Center(Func<double> contentOffsetCoefficientFunc);

        void Configure(ScrollAreaParameters parameters);
    }
}
