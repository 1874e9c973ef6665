/*
 * Holds the chat module's info and resources provider exactly as they were passed in. Both
 * properties are read-only, and in the document PvpChatModuleCollector creates this object.
 */
using BB.Features.Pvp.Core.Modules;

namespace BB.Features.Pvp.Duel.Modules.Chat
{
    internal class PvpChatModuleInfoProvider : IPvpChatModuleInfoProvider
    {
        public PvpChatModuleInfoProvider(PvpModuleInfo info, IPvpModuleResourcesBundleIdsProvider resourcesProvider)
        {
            Info = info;
            ResourcesProvider = resourcesProvider;
        }

        public PvpModuleInfo Info { get; }
        public IPvpModuleResourcesBundleIdsProvider ResourcesProvider { get; }
    }
}
