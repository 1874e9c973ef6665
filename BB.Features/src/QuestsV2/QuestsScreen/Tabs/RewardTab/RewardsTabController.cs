/*
 * Controller for the rewards tab whose four lifecycle hooks are all empty, so initializing,
 * starting, stopping or disposing it changes none of its own state.
 */
using BB.Controllers;
using BB.Features.QuestsV2.QuestsScreen.Tabs.RewardTab.Models;


namespace BB.Features.QuestsV2.QuestsScreen.Tabs.RewardTab
{
    /// <summary>
    /// Rewards tab controller.
    /// </summary>
    internal class RewardsTabController : ControllerBase
    {
        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
