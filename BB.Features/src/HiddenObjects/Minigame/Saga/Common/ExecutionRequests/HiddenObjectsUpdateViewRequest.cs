/*
 * Asks the handler to refresh a card. It carries the view model now shown and the new level data,
 * and applies neither itself; applying them is up to whoever completes the request.
 */
using BB.Features.HiddenObjects.Common.Models;

namespace BB.Features.HiddenObjects.Minigame.Saga.Common.ExecutionRequests
{
    internal class HiddenObjectsUpdateViewRequest : ExecutionRequest
    {
        public readonly SagaCardViewModel CurrentViewModel;
        public readonly LevelCardModel NewCardDataModel;

        public HiddenObjectsUpdateViewRequest(SagaCardViewModel currentCardViewModel, LevelCardModel newCardDataModel)
        {
            CurrentViewModel  = currentCardViewModel;
            NewCardDataModel  = newCardDataModel;
        }
    }
}
