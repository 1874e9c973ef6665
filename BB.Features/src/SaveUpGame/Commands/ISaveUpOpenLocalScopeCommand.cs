/*
 * Declares opening a local scope for a save-up game type, which returns an Ioc IContainer.
 */
using Ioc;

namespace BB.Features.SaveUpGame.Commands
{
    internal interface ISaveUpOpenLocalScopeCommand
    {
        IContainer Execute(SaveUpGameType type);
    }
}
