namespace BB.Features.QuestsV2.QuestsScreen.Tabs.RewardTab.Models
{
    /// <summary>
    /// Reward Tab Model class.
    /// </summary>
    public class RewardTabModel
    {
        public RewardTabModel()
        {

        }
    }
}
