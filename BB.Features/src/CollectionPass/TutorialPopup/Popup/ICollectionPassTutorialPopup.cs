using BB.Assets;
using Monosyne;

namespace BB.Features.CollectionPass.TutorialPopup.Popup
{
    /// <summary>
    /// The collection pass tutorial popup.
    /// </summary>
    public interface ICollectionPassTutorialPopup : IContentViewWithResult<Unit>
    {
    }
}
