/*
 * Kinds of UI interval action: empty, parallel, sequence and func.
 */
namespace BB.Features.UiActions
{
    public enum UiActionType
    {
        EmptyInterval,
        ParallelInterval,
        SequenceInterval,
        FuncInterval
    }
}
