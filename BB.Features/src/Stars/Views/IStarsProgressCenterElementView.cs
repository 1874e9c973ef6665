namespace BB.Features.Stars.Views
{
    /// <summary>
    /// The middle piece of the stars progress bar.
    /// </summary>
    public interface IStarsProgressCenterElementView : IStarsProgressElementView
    {
    }
}
