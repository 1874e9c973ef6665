/*
 * Registers the avatar frame list's view model type with its template view, so scrolling table
 * cells render each frame entry.
 */
using BB.Features.Passport.Popups.AvatarFrames.Models;
using BB.Features.Passport.Popups.AvatarFrames.Views;
using BB.UI.ModelView;

namespace BB.Features.Passport.Popups.AvatarFrames
{
    public class AvatarFrameBinding : DataViewBinding
    {
        public AvatarFrameBinding(IScrollItemCache scrollItemCache) : base(scrollItemCache)
        {
            Bind<AvatarFrameViewModel, AvatarFrameTemplateView>();
        }
    }
}
