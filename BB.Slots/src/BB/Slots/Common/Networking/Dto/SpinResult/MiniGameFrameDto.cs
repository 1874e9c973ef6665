/*
 * Models pick-style mini-game state carried by a frame: shared stage data and counters, the items
 * on the board, and scatter stages still unclaimed or already uncovered. MiniGameFrameDto wraps a
 * MiniGameStateDto together with its rewards and exposes them through IDataEnumerator<RewardDto>.
 * Several fields bypass default JSON mapping through converters.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Converters;
using BB.Features.Communication.Rewards.Dto;
using BB.Slots.Common.Networking.Converters.Dto;
using Newtonsoft.Json;

namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class MiniGameCommonDataDto
    {
        public int stage;
        public int stageCount;
        public int startCoins;
        public int freespins;
        public int multiplier;
        public int picks;
        public int totalBet;
        public MiniGameCounterDto[] counters;
    }
    
    public class MiniGameCounterDataDto
    {
        public int value;
    }

    public class MiniGameCounterDto
    {
        public string label;
        public MiniGameAction type;
        public MiniGameCounterDataDto data;
    }

    public class MiniGameItemDataDto
    {
        /// <summary>
        /// multiplier is a float, while the other item values are int.
        /// </summary>
        public float multiplier;
        public int collectionId;
        public int extraPicks;
        public int bgState;
        public int amount;
        public int bonus;
        public int label;
    }

    public class MiniGameItemDto
    {
        public MiniGameAction type;

        /// <summary>
        /// done and isLastItem are bool fields read through JankyBoolConverter instead of
        /// Newtonsoft's own bool handling.
        /// </summary>
        [JsonConverter(typeof(JankyBoolConverter))]
        public bool done;

        [JsonConverter(typeof(JankyBoolConverter))]
        public bool isLastItem;

        public int stageIndex;

        /// <summary>
        /// data is read through DefaultInstanceInsteadOfEmptyArrayConverter rather than default
        /// object mapping.
        /// </summary>
        [JsonConverter(typeof(DefaultInstanceInsteadOfEmptyArrayConverter))]
        public MiniGameItemDataDto data;
    }

    public class MiniGameStateDto
    {
        public int bonusGameIndex;
        public bool isCompleted;
        public MiniGameItemDto[] items;
        public MiniGameCommonDataDto commonData;
        public int[] counters;
        public int[] rewards;
        public int currentPickGameStage;
        public int bet;
        public int totalBet;
        /// <summary>
        /// cheatsEnabled is an int, not a bool.
        /// </summary>
        public int cheatsEnabled;

        /// <summary>
        /// unclaimedPickGameItems is read through ScatterDataStagesDtoConverter, while
        /// uncoveredPickGameItems below uses default array mapping.
        /// </summary>
        [JsonConverter(typeof(ScatterDataStagesDtoConverter))]
        public ScatterDataStageDto[] unclaimedPickGameItems;
        public int completionCount;
        public int scatterPersistenceCount;
        public ScatterDataFieldDto[] uncoveredPickGameItems;
        public int[] pickGameTypeId;
    }
    
    public class MiniGameFrameDto : FrameDto, IDataEnumerator<RewardDto>
    {
        public MiniGameStateDto scatterState;
        public RewardDto[] rewards;

        /// <summary>
        /// A null rewards array yields an empty sequence.
        /// </summary>
        public IEnumerable<RewardDto> Enumerate() => rewards ?? Enumerable.Empty<RewardDto>();
    }
}
