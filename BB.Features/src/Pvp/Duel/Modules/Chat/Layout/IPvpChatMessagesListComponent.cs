/*
 * Chat list layout part that raises MessageClicked with an integer argument on each click.
 */
namespace BB.Features.Pvp.Duel.Modules.Chat.Layout
{
    using System;

    using BB.Features.Pvp.Duel.Layout;

    internal interface IPvpChatMessagesListComponent : IPvpDuelComponent
    {
        event Action<int> MessageClicked;
    }
}
