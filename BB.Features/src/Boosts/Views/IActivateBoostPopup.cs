/*
 * Content view whose sub header text can be set but not read.
 */
using BB.Assets;

namespace BB.Features.Boosts.Views
{
    public interface IActivateBoostPopup : IContentView
    {
        string SubHeaderText { set; }
    }
}
