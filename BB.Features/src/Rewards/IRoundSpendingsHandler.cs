/*
 * Declares one operation that removes round spendings from the rewards repository.
 */
namespace BB.Features.Rewards
{
    public interface IRoundSpendingsHandler
    {
        void RemoveRoundSpendingsFromRepository();
    }
}
