/*
 * Always reports the chat module as available: it returns true with an info record for
 * "PvpChatModule" and a resources provider that lists no bundles.
 */
using BB.Features.Pvp.Core.Modules;

namespace BB.Features.Pvp.Duel.Modules.Chat
{
    internal class PvpChatModuleCollector : IPvpModuleCollector
    {
        public bool TryCollect(out IPvpModuleInfoProvider infoProvider)
        {
            // Matches PvpChatModule.ModuleId, the key that its controller factory is registered
            // under.
            var info = new PvpModuleInfo("PvpChatModule", 1);
            var resourcesProvider = new PvpModuleEmptyResourcesBundleIdsProvider();

            infoProvider = new PvpChatModuleInfoProvider(info, resourcesProvider);
            return true;
        }
    }
}
