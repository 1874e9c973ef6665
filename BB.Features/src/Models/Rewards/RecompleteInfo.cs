/*
 * Read-only recompletion state on a reward: the round number, whether recompletion is enabled and
 * whether its cap is reached.
 */
namespace BB.Features.Models.Rewards
{
    public class RecompleteInfo
    {
        public readonly int Round;
        public readonly bool IsEnabled;
        public readonly bool IsCapReached;

        public RecompleteInfo(int round, bool isEnabled, bool isCapReached)
        {
            Round = round;
            IsEnabled = isEnabled;
            IsCapReached = isCapReached;
        }
    }
}
