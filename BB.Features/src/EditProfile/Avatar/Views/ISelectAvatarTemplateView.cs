using BB.Assets;
using BB.Features.EditProfile.Avatar.Models;
using BB.UI.ModelView;
using Monosyne.MVC;

namespace BB.Features.EditProfile.Avatar.Views
{
    /// <summary>
    /// A cell of the avatar choice table; it follows the state of the avatar model bound to it.
    /// </summary>
    public interface ISelectAvatarTemplateView : IContentView, IDataView<SelectAvatarViewModel>, IScrollItem, SelectAvatarViewModel.IObserver
    {
    }
}
