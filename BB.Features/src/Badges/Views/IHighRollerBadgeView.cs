namespace BB.Features.Badges.Views
{
    /// <summary>
    /// The extra game badge of a slots room (high roller).
    /// </summary>
    public interface IHighRollerBadgeView : IExtraGameBadgeView
    {
    }
}
