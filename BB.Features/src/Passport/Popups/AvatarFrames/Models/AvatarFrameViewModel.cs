/*
 * State for one avatar frame entry, read by AvatarFrameTemplateView.SetData to pick its preview
 * and button state.
 */
using BB.Features.Infra;

namespace BB.Features.Passport.Popups.AvatarFrames.Models
{
    public class AvatarFrameViewModel : ViewModelBase
    {
        public bool IsAvailable;
        public bool IsActive;
        public bool SupportsAvatar;
        public string ResourcePath;
    }
}
