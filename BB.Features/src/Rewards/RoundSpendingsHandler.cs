/*
 * Deletes from the rewards repository the entries that record powerups spent during a round: Round
 * events of Powerups type with a negative amount.
 */
namespace BB.Features.Rewards
{
    using Models.Rewards;

    internal class RoundSpendingsHandler : IRoundSpendingsHandler
    {
        private readonly IRewardsRepository _rewardsRepository;

        public RoundSpendingsHandler(IRewardsRepository rewardsRepository)
        {
            _rewardsRepository = rewardsRepository;
        }
        
        public void RemoveRoundSpendingsFromRepository()
        {
            // Only negative amounts match, so powerups granted in a round remain stored.
            _rewardsRepository.RemoveAll(r => r.Event == RewardEvent.Round
                                              && r.Type == RewardType.Powerups
                                              && r.Amount < 0);
        }
    }
}
