/*
 * Chat layout part that shows a message selected by an integer id.
 */
namespace BB.Features.Pvp.Duel.Modules.Chat.Layout
{
    using BB.Features.Pvp.Duel.Layout;

    internal interface IPvpChatMessageComponent : IPvpDuelComponent
    {
        void ShowMessage(int messageId);
    }
}
