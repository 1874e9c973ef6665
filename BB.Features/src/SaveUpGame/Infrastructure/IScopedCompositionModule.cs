/*
 * A composition module that also exposes the name of its scope.
 */
using BB.Features.Composition.Infra;

namespace BB.Features.SaveUpGame.Infrastructure
{
    public interface IScopedCompositionModule : ICompositionModule
    {
        string ScopeName { get; }
    }
}
