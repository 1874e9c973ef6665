/*
 * Holds one shared int event source, named for creature deaths.
 */
using BB.Bingo.RoomModules.Minions.Common.Communication.Dtos;
using Core.Events;

namespace BB.Bingo.RoomModules.Minions.Common
{
    internal class MinionsEventAggregator
    {
        public readonly EventSource<int> CreatureDie = new EventSource<int>();
    }
}
