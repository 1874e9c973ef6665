/*
 * Wire shape of one minion action: its type, plus per-kind arrays of creature ids, rewards, cell
 * actions and square moves. Collect and daub actions share the cell shape, while move and teleport
 * actions share the square shape.
 */
using BB.Bingo.RoomModules.Minions.Common.Models;
using BB.Features.Communication.Converters;
using BB.Features.Models.Rewards;
using Newtonsoft.Json;

namespace BB.Bingo.RoomModules.Minions.Common.Communication.Dtos {
    public class MinionsActionDataDto {
        /// <summary>
        /// The type arrives as an integer and is mapped to MinionsActionType by this converter.
        /// </summary>
        [JsonConverter(typeof(IntToEnumConverter<MinionsActionType>))]
        public MinionsActionType type;
        public int[] creatureIds;
        public MinionsRewardActionDto[] rewardActions;
        public MinionsHandleCellActionDto[] collectActions;
        public MinionsMoveActionDto[] moveActions;
        public MinionsHandleCellActionDto[] daubActions;
        public MinionsMoveActionDto[] teleportActions;
    }

    public class MinionsRewardActionDto {
        public int creatureId;
        public RewardType[] rewards;
    }

    public class MinionsHandleCellActionDto {
        public int creatureId;
        public int cellIndex;
    }

    public class MinionsMoveActionDto {
        public int creatureId;
        public int squareIndex;
    }
}
