/*
 * Asks the card's handler for its view; the handler completes the request with an
 * IHiddenObjectsCardView.
 */
using BB.Features.HiddenObjects.Minigame.Saga.Views;

namespace BB.Features.HiddenObjects.Minigame.Saga.Common.ExecutionRequests
{
    internal class HiddenObjectsGetViewRequest : ExecutionRequest<IHiddenObjectsCardView>
    {
        
    }
}
