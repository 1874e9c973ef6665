/*
 * Sorry popup with a Unit result, configured by void setters for message, title, subtitle and
 * button text rather than by chaining, plus adding a close button.
 */
using Monosyne;
using Monosyne.Scene.V3.Behaviours;

using BB.Assets;

namespace BB.Features.Views.Generic
{
    public interface ISorryPopup : IContentViewWithResult<Unit>
    {
        void SetMessage(string message);

        void SetTitle(string title);

        void SetSubTitle(string text);

        void SetButtonText(string text);

        void WithCloseButton();
    }
}
