/*
 * Finds the decoration path for a place by asking each resolver in array order and returning the
 * first path one supplies. Later resolvers are not asked once one succeeds. When none succeeds,
 * including with an empty array, the result is created without a value.
 */
namespace BB.Features.Decoration
{
    internal class LobbyViewDecoratorPathFinder : ILobbyViewDecoratorPathFinder
    {
        private readonly ILobbyViewDecoratorPathResolver[] _lobbyViewDecoratorPathResolvers;

        public LobbyViewDecoratorPathFinder(ILobbyViewDecoratorPathResolver[] lobbyViewDecoratorPathResolvers)
        {
            _lobbyViewDecoratorPathResolvers = lobbyViewDecoratorPathResolvers;
        }

        public Core.OperationResult<string> FindViewDecoratorPath(DecorationPlace place)
        {
            foreach (ILobbyViewDecoratorPathResolver resolver in _lobbyViewDecoratorPathResolvers)
            {
                if (resolver.TryResolveViewPath(place, out string path))
                {
                    return new Core.OperationResult<string>(path);
                }
            }

            return new Core.OperationResult<string>();
        }
    }
}
