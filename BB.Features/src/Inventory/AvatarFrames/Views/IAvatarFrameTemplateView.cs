using BB.Assets;
using BB.Features.Inventory.AvatarFrames.Models;
using BB.UI.ModelView;
using Monosyne.MVC;

namespace BB.Features.Inventory.AvatarFrames.Views
{
    /// <summary>
    /// A cell of the inventory's avatar frame list, bound to one frame.
    /// </summary>
    public interface IAvatarFrameTemplateView : IContentView, IDataView<AvatarFrameViewModel>, IScrollItem
    {
    }
}
