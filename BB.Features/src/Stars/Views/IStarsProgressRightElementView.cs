namespace BB.Features.Stars.Views
{
    /// <summary>
    /// The right end piece of the stars progress bar.
    /// </summary>
    public interface IStarsProgressRightElementView : IStarsProgressElementView
    {
    }
}
