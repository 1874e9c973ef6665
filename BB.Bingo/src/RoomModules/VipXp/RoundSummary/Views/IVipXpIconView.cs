using BB.Assets;

namespace BB.Bingo.RoomModules.VipXp.RoundSummary.Views
{
    /// <summary>
    /// The VIP XP icon the round summary shows.
    /// </summary>
    internal interface IVipXpIconView : IContentView
    {
    }
}
