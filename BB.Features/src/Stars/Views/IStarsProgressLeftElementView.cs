namespace BB.Features.Stars.Views
{
    /// <summary>
    /// The left end piece of the stars progress bar.
    /// </summary>
    public interface IStarsProgressLeftElementView : IStarsProgressElementView
    {
    }
}
