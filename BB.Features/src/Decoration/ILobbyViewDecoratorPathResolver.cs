/*
 * Declares a Try-style lookup from a DecorationPlace to a path; the returned bool says whether the
 * out path is usable.
 */
namespace BB.Features.Decoration
{
    public interface ILobbyViewDecoratorPathResolver
    {
        bool TryResolveViewPath(DecorationPlace place, out string path);
    }
}
