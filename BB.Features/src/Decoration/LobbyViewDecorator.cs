/*
 * Applies a lobby decoration to a view by asking the path finder for the place's path. The view is
 * changed only when the finder's result is completed; when no resolver supplies a path, the view
 * is left as it is.
 */
using Core;

namespace BB.Features.Decoration
{
    internal class LobbyViewDecorator : IViewDecorator
    {
        private readonly ILobbyViewDecoratorPathFinder _lobbyViewDecoratorPathFinder;

        public LobbyViewDecorator(ILobbyViewDecoratorPathFinder lobbyViewDecoratorPathFinder)
        {
            _lobbyViewDecoratorPathFinder = lobbyViewDecoratorPathFinder;
        }

        public void Decorate(IDecorationView view, DecorationPlace place)
        {
            OperationResult<string> result = _lobbyViewDecoratorPathFinder.FindViewDecoratorPath(place);
            if (result.IsCompleted)
            {
                view.SetDecoration(result.Result);
            }
        }
    }
}
