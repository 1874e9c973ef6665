/*
 * Declares a lookup from a DecorationPlace to a path, wrapped in an OperationResult<string> so
 * callers check the outcome before using the path.
 */
using Core;

namespace BB.Features.Decoration
{
    public interface ILobbyViewDecoratorPathFinder
    {
        OperationResult<string> FindViewDecoratorPath(DecorationPlace place);
    }
}
