/*
 * Holds a read-only current count, an optional earlier count and a show flag; Old is null when
 * there is no earlier value.
 */
namespace BB.Bingo.RoomModules.Hammer.Common.Models
{
    public class HammerItemsOnCardModel
    {
        public readonly int Current;
        public readonly int? Old;
        public readonly bool Show;

        public HammerItemsOnCardModel(bool show, int? old, int current)
        {
            Show = show;
            Old = old;
            Current = current;
        }
    }
}
