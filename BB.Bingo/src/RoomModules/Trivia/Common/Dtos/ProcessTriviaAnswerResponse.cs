/*
 * Server reply to a trivia answer, also exposed as three data enumerators for quests, features and
 * rewards. Each enumerator returns an empty sequence when its source field is null.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Communication.User.Dto;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Bingo.RoomModules.Trivia.Common.Dtos
{
    internal class ProcessTriviaAnswerResponse : IDataEnumerator<QuestDto>, IDataEnumerator<FeatureDto>, IDataEnumerator<RewardDto>
    {
        public bool isCorrect;

        public int currentProgress;

        public string description;

        public bool isTierChanged;

        public bool isTriviaFinished;

        public int bigRewardIncrementValue;
        
        public QuestDto[] blitz_quests;
        
        public FeatureDto[] features;

        public AnswerRewardsDto rewards;

        public string[] popups = new string[0];

        public TriviaQuestionDto[] questions;

        /// <summary>
        /// The public Enumerate serves features; quests and rewards use explicit implementations,
        /// so callers need the interface type to reach them.
        /// </summary>
        public IEnumerable<FeatureDto> Enumerate() => features ?? Enumerable.Empty<FeatureDto>();

        IEnumerable<QuestDto> IDataEnumerator<QuestDto>.Enumerate()
        {
            // The cast gives the array and the empty enumerable one type, so they can be combined
            // with the ?? operator.
            return blitz_quests ?? (IEnumerable<QuestDto>) Enumerable.Empty<QuestDto>();
        }

        IEnumerable<RewardDto> IDataEnumerator<RewardDto>.Enumerate()
        {
            if (rewards == null)
            {
                return Enumerable.Empty<RewardDto>();
            }

            return rewards.GetAll();
        }
    }
}
