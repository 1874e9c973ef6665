namespace BB.Features.FeaturedSystem.Views
{
    /// <summary>
    /// The full screen popup a featured view is shown in.
    /// </summary>
    public interface IFullScreenFeaturedPopup : IFeaturedPopup
    {
    }
}
