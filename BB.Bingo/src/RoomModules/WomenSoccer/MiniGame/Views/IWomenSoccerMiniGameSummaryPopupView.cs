using BB.Bingo.Common.Commands.RewardsSummaryPopup;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    /// <summary>
    /// The mini-game's summary popup, which the rewards summary command drives.
    /// </summary>
    internal interface IWomenSoccerMiniGameSummaryPopupView : IRewardsSummaryPopup
    {
    }
}
