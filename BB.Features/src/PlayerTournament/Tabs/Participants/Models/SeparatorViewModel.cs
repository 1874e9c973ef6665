/*
 * Separator row data: the displayed number, the rank it starts at, the description text and the
 * rewards to show.
 */
using BB.Features.Infra;
using BB.Features.Models.Rewards;

namespace BB.Features.PlayerTournament.Tabs.Participants.Models
{
    public class SeparatorViewModel : ViewModelBase
    {
        public int Number;
        public int StartRank;
        public string Description;
        public RewardModel[] Rewards;
    }
}
