/*
 * Information popup configured by chained title, header, body, close button and continue behavior
 * calls, whose result is Close or Continue.
 */
using Monosyne;

using BB.Assets;

namespace BB.Features.Views.Generic
{
    public interface IInformationPopup : IContentViewWithResult<InformationPopupResult>
    {
        IInformationPopup WithTitle(string title);

        IInformationPopup WithHeader(string header);

        IInformationPopup WithBody(string body);

        IInformationPopup WithContinueBehavior(InformationPopupResult continueBehavior);

        IInformationPopup WithConfiguration(bool hideCloseButton);
    }

    /// <summary>
    /// Close is 0, the default value of this result type.
    /// </summary>
    public enum InformationPopupResult
    {
        Close,
        Continue
    }
}
