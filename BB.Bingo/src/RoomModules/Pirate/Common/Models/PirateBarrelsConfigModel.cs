/*
 * Data shapes for barrel configuration on each card: per card id, a list of barrels, each with a
 * size and daub values.
 */
using System;

namespace BB.Bingo.RoomModules.Pirate.Common.Models
{
    internal class PirateBarrelsConfigsModel
    {
        public PirateCardBarrelsConfigModel[] cardBarrels;
    }

    internal class PirateCardBarrelsConfigModel
    {
        public int cardId;
        public PirateCardBarrelConfigModel[] barrelConfigs;
    }

    internal class PirateCardBarrelConfigModel
    {
        public int size;
        public Int32[] daubValues;
    }
}
