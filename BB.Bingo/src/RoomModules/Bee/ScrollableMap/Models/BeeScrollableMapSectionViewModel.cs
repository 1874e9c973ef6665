/*
 * Section data; the component marks only the last section IsStart.
 */
namespace BB.Bingo.RoomModules.Bee.ScrollableMap.Models
{
    internal class BeeScrollableMapSectionViewModel
    {
        public readonly bool IsStart;

        public BeeScrollableMapSectionViewModel(bool isStart)
        {
            IsStart = isStart;
        }
    }
}
