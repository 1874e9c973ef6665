/*
 * Pairs AvatarFrameViewModel with AvatarFrameTemplateView through the base Bind call, and hands
 * the scroll item cache on to DataViewBinding.
 */
using BB.Features.Inventory.AvatarFrames.Models;
using BB.Features.Inventory.AvatarFrames.Views;
using BB.UI.ModelView;

namespace BB.Features.Inventory.AvatarFrames
{
    public sealed class AvatarFrameBinding: DataViewBinding
    {
        public AvatarFrameBinding(IScrollItemCache scrollItemCache) : base(scrollItemCache)
        {
            Bind<AvatarFrameViewModel, AvatarFrameTemplateView>();
        }
    }
}
