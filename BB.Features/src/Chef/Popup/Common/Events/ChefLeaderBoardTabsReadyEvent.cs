/*
 * Chef event with no data, offered through a shared Default instance.
 */
namespace BB.Features.Chef.Popup.Common.Events
{
    internal class ChefLeaderBoardTabsReadyEvent: ChefEvent
    {
        public static readonly ChefLeaderBoardTabsReadyEvent Default = new ChefLeaderBoardTabsReadyEvent();
    }
}
