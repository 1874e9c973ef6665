/*
 * Round completion step priorities, with a single member at value 0.
 */
namespace BB.Bingo.Room.Common.FlowBuilders
{
    public enum RoundCompletionFlowStepPriority
    {
        CheckBingo90CelebrationComplete,
    }
}
