namespace BB.Features.Badges.Views
{
    /// <summary>
    /// The free round badge of a postcard free round.
    /// </summary>
    public interface IPostcardFreeRoundBadgeView : IFreeRoundBadgeView
    {
    }
}
