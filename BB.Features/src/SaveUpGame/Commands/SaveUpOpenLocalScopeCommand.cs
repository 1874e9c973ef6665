/*
 * Opens a child container for a save-up game type. It resolves the composition module keyed by
 * that type and opens a scope under the module's scope name, using the module's Load to register
 * its services. The caller owns the returned scope and disposes it.
 */
using BB.Features.SaveUpGame.Infrastructure;
using Ioc;

namespace BB.Features.SaveUpGame.Commands
{
    internal class SaveUpOpenLocalScopeCommand : ISaveUpOpenLocalScopeCommand
    {
        private readonly IContainer _container;

        public SaveUpOpenLocalScopeCommand(IContainer container)
        {
            _container = container;
        }

        public IContainer Execute(SaveUpGameType type)
        {
            var compositionModule = _container.ResolveKeyed<IScopedCompositionModule>(type);
            return _container.OpenScope(compositionModule.ScopeName, compositionModule.Load);
        }
    }
}
