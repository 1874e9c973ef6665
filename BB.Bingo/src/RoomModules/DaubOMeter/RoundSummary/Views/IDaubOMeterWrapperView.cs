/*
 * Holds the summary progress view in a placeholder node and sets one of the progress text states.
 */
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.DaubOMeter.RoundSummary.Views
{
    enum DaubOMeterSummaryProgressTextState
    {
        Collected = 0,
        /// <summary>
        /// AlmostThere is 1. CollectedProgress has the same value as Collected, 0, so the enum has
        /// only two distinct values.
        /// </summary>
        AlmostThere,
        // The name DaubOMeterState reads for Collected.
        CollectedProgress = Collected
    }

    interface IDaubOMeterWrapperView
    {
        ContainerNode ProgressViewPlaceHolder { get; }
        void SetTextState(DaubOMeterSummaryProgressTextState state);
    }

}
