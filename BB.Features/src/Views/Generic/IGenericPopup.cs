/*
 * Generic popup with a Unit result, configured by chained calls that set the title, message and
 * button text or remove the close control.
 */
using Monosyne;
using Monosyne.Scene.V3.Behaviours;

using BB.Assets;

namespace BB.Features.Views.Generic
{
    public interface IGenericPopup : IContentViewWithResult<Unit>
    {
        IGenericPopup WithTitle(string title);

        IGenericPopup WithMessage(string message);

        IGenericPopup WithButtonText(string buttonText);

        IGenericPopup WithoutClose();
    }
}
