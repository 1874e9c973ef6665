/*
 * Builds reward description text either from a reward type with options or from a whole reward
 * model; both forms default to the singular text mode.
 */
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Utils;

namespace BB.Features.PlayerTournament.Utils
{
    public interface IPlayerTournamentRewardDescriptionTextCreator
    {
        string Create(RewardType type, Options @params, TextModes textMode = TextModes.Singular_Text);
        string CreateSimple(RewardModel rewardModel, TextModes textMode = TextModes.Singular_Text);   
    }
}
