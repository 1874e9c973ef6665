/*
 * Empty base event that the top-panel show and hide requests derive from.
 */
using BB.Controllers;

namespace BB.Bingo.City.Common.Events
{
    public class BingoGameEvent : IEvent { }
}
