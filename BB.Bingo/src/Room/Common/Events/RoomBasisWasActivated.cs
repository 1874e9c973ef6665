/*
 * A stateless event whose private constructor makes Default its only instance.
 */
using BB.Controllers;

namespace BB.Bingo.Room.Common.Events
{
    internal class RoomBasisWasActivated : IEvent
    {
        private RoomBasisWasActivated() { }
        public static readonly IEvent Default = new RoomBasisWasActivated();
    }
}
