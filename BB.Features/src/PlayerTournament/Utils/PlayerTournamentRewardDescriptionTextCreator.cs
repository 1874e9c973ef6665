/*
 * Builds description text for tournament rewards. It formats daily credits itself and passes every
 * other reward type to the shared reward description creator unchanged.
 */
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.Features.PlayerTournament.Utils
{
    public class PlayerTournamentRewardDescriptionTextCreator : IPlayerTournamentRewardDescriptionTextCreator
    {
        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;

        public PlayerTournamentRewardDescriptionTextCreator(IRewardDescriptionTextCreator rewardDescriptionTextCreator)
        {
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
        }

        public string Create(RewardType type, Options @params, TextModes textMode = default(TextModes))
        {
            if (type == RewardType.DailyCredits)
            {
                // Daily credits show only the amount as a comma-separated string; textMode is not
                // applied to them.
                return @params.Amount.ToCommaSeparatedString();
            }
            
            return _rewardDescriptionTextCreator.Create(type, @params, textMode);
        }

        public string CreateSimple(RewardModel rewardModel, TextModes textMode = default(TextModes))
        {
            // ExpirationTime takes SecondsPurchased when Options is present and that value is
            // positive, otherwise the amount. For example, null Options or SecondsPurchased 0
            // gives Amount, while SecondsPurchased 3600 gives 3600.
            return Create(rewardModel.Type, new Options
            {
                Id             = rewardModel.ItemId,
                Amount         = rewardModel.Amount,
                ExpirationTime = rewardModel.Options?.SecondsPurchased > 0 ? rewardModel.Options.SecondsPurchased : rewardModel.Amount
            }, textMode);
        }
    }
}
