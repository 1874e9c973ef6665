/*
 * Error popup whose result is Close or Support, configured through write-only text and button
 * visibility setters, message vertical alignment, an error code with its message, and
 * SetBlitzyLampView.
 */
using Monosyne;
using Monosyne.Renderers;

using BB.Assets;

namespace BB.Features.Views.Generic
{
    public interface IErrorPopup : IContentViewWithResult<ErrorPopupResult>
    {
        string Text { set; }

        void MessageVerticalAlignment(VAlignment vAlignment);
        bool SupportButtonHidden { set; }
        bool CloseButtonHidden { set; }
        bool InfoButtonHidden {set;}

        string ContinueButtonText { set; }

        void SetData(int errorCode, string message);

        void SetBlitzyLampView();
    }
}
