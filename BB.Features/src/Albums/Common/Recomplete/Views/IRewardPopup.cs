/*
 * Cancellable popup with a Unit result that displays a credits amount given through SetCredits.
 */
using BB.Assets;
using BB.Controllers;
using Monosyne;

namespace BB.Features.Albums.Common.Recomplete.Views
{
    internal interface IRewardPopup : IContentViewWithResult<Unit>, ICancallable
    {
        void SetCredits(long amount);
    }
}
