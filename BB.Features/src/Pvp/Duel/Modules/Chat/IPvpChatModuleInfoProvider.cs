using BB.Features.Pvp.Core.Modules;

namespace BB.Features.Pvp.Duel.Modules.Chat
{
    /// <summary>
    /// The chat module's info and bundle ids.
    /// </summary>
    internal interface IPvpChatModuleInfoProvider : IPvpModuleInfoProvider
    {
    }
}
