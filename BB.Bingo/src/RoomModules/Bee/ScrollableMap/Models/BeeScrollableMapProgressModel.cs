/*
 * Mutable progress holder; Top and Bottom are Direct minus their offsets.
 */
namespace BB.Bingo.RoomModules.Bee.ScrollableMap.Models
{
    internal class BeeScrollableMapProgressModel
    {
        public float Direct;
        public float Top;
        public float Bottom;
    }
}
