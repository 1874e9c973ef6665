/*
 * Oops popup with a Unit result, configured by chained calls for close button hiding, title,
 * message and button text.
 */
using Monosyne;
using Monosyne.Scene.V3.Behaviours;

using BB.Assets;

namespace BB.Features.Views.Generic
{
    public interface IOopsPopup : IContentViewWithResult<Unit>
    {
        IOopsPopup WithConfiguration(bool hideCloseButton);

        IOopsPopup WithTitle(string title);

        IOopsPopup WithMessage(string text);

        IOopsPopup WithButtonText(string button);
    }
}
