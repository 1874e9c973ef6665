/*
 * Connection lost popup whose result is the chosen after-disconnect behavior, configured by
 * chained calls that each return an IConnectionLostPopup.
 */
using Monosyne;

using BB.Assets;

namespace BB.Features.Views.Generic
{
    public interface IConnectionLostPopup : IContentViewWithResult<BehaviorAfterConnectionLostAction>
    {
        IConnectionLostPopup WithConfiguration(bool hideCloseButton);

        IConnectionLostPopup WithTryAgain();

        IConnectionLostPopup WithContinue();
    }
}
