namespace BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common.Views
{
    /// <summary>
    /// A paytable row's reward that shows a collection item.
    /// </summary>
    internal interface ISlotsMiniGameHtgRewardsView : ISlotsMiniGameRewardsViewBase
    {
    }
}
