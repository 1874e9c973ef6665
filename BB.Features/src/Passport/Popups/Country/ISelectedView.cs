using BB.Assets;

namespace BB.Features.Passport.Popups.Country
{
    /// <summary>
    /// The mark drawn over the chosen country of the passport's country list.
    /// </summary>
    public interface ISelectedView : IContentView
    {
    }
}
