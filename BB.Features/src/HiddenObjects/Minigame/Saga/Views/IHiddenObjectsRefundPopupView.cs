/*
 * Cancellable refund popup that completes with Unit; SetAmount sets the amount it shows.
 */
namespace BB.Features.HiddenObjects.Minigame.Saga.Views
{
    using BB.Assets;
    using BB.Controllers;
    using ContentSystem.Scenes;
    using Monosyne;

    internal interface IHiddenObjectsRefundPopupView : IContentViewWithResult<Unit>, ICancallable
    {
        void SetAmount(int value);
    }
}
