/*
 * Request to show the top panel, used only through the shared Default instance because the
 * constructor is private.
 */
using BB.Controllers;

namespace BB.Bingo.City.Common.Events
{
    public class BingoRequestShowTopPanelEvent : BingoGameEvent
    {
        public static readonly IEvent Default = new BingoRequestShowTopPanelEvent();

        private BingoRequestShowTopPanelEvent() { }
    }
}
