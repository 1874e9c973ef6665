namespace BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common.Views
{
    /// <summary>
    /// A paytable row's reward of an amount.
    /// </summary>
    internal interface ISlotsMiniGameRewardsView : ISlotsMiniGameRewardsViewBase
    {
    }
}
