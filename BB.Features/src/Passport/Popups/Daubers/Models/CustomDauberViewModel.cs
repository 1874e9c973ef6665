/*
 * Holds one dauber's display state; CustomDauberTemplateView.SetData reads these fields to choose
 * its tint, image path, button state and caption text.
 */
using BB.Assets.Download;
using BB.Features.Infra;
using BB.Features.Passport.Common;
using Monosyne;

namespace BB.Features.Passport.Popups.Daubers.Models
{
    public class CustomDauberViewModel : ViewModelBase
    {
        public Color Color;
        public bool IsAvailable;
        public bool IsActive;
        public int LevelRequired;
        public bool CanBuy;
        public int Price;
        public string ResourcePath;
    }
}
