namespace BB.Features.Badges.Views
{
    /// <summary>
    /// The extra game badge of a bingo room (bonus).
    /// </summary>
    public interface IBonusBadgeView : IExtraGameBadgeView
    {
    }
}
