using BB.Assets;
using BB.Features.Passport.Popups.AvatarFrames.Models;
using BB.UI.ModelView;
using Monosyne.MVC;

namespace BB.Features.Passport.Popups.AvatarFrames.Views
{
    /// <summary>
    /// A cell of the passport's avatar frame list, bound to one frame.
    /// </summary>
    public interface IAvatarFrameTemplateView : IContentView, IDataView<AvatarFrameViewModel>, IScrollItem
    {
    }
}
