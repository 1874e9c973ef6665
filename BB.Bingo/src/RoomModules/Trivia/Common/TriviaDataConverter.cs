/*
 * Turns the server's trivia DTOs into the models the trivia module uses. ToTriviaModel keeps only
 * the skin and dauber file names. ToMiniGameModel builds the per-tier dictionary plus the question
 * models, and ToTriviaAnswerModel maps an answer response; the question helpers serve both of
 * them. Tier rewards come from packs keyed by number, and question assets go through the injected
 * asset converter.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BB.Bingo.RoomModules.Trivia.Common.Dtos;
using BB.Bingo.RoomModules.Trivia.Common.Models;
using BB.Features.Assets.Dto;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Rewards.Converters;
using BB.Utils;

namespace BB.Bingo.RoomModules.Trivia.Common
{
    internal class TriviaDataConverter : ITriviaDataConverter
    {
        private readonly IAssetDtoConverter _assetDtoConverter;

        public TriviaDataConverter(IAssetDtoConverter assetDtoConverter)
        {
            _assetDtoConverter = assetDtoConverter;
        }

        public TriviaModel ToTriviaModel(TriviaDto dto)
        {
            // Directory and extension are stripped, so only the bare file names of gfx and dauber
            // are kept as the mod and dauber names.
            string modName = Path.GetFileNameWithoutExtension(dto.gfx);
            return new TriviaModel
            {
                ModName = modName,
                DauberName = Path.GetFileNameWithoutExtension(dto.dauber),
                IsHidden = dto.isHiddenMode
            };
        }

        public TriviaMiniGameModel ToMiniGameModel(TriviaDto dto)
        {
            var tiers = GetTriviaTiers(dto);
            // The first question is converted separately from the full array, so the model gets
            // its own instance of it alongside element 0 of the array.
            return new TriviaMiniGameModel(
                dto.currentTier,
                dto.bigRewardIncrementValue,
                tiers,
                dto.currentProgress,
                GetTriviaFirstQuestion(dto.questions),
                dto.questions.Select(ToQuestionModel).ToArray(dto.questions.Length));
        }

        public ProcessTriviaAnswerModel ToTriviaAnswerModel(ProcessTriviaAnswerResponse dto)
        {
            return new ProcessTriviaAnswerModel(
                dto.isCorrect, dto.currentProgress, dto.description, dto.isTierChanged, dto.isTriviaFinished, 
                dto.bigRewardIncrementValue, dto.popups, GetTriviaFirstQuestion(dto.questions));
        }

        /// <summary>
        /// Tiers are numbered from 1. rewardsForAllTiers is read by tier number, while the
        /// increment, question count and time limit lists are read by zero-based position, so tier
        /// 1 takes entry 0 of each list. The loop runs rewardsForAllTiers.Count times, and the
        /// other lists need at least that many entries.
        /// </summary>
        private static Dictionary<int, TriviaTierModel> GetTriviaTiers(TriviaDto dto)
        {
            var result = new Dictionary<int, TriviaTierModel>();

            int dtoIndex = 0;
            int tier = 1;

            while (dtoIndex < dto.rewardsForAllTiers.Count)
            {
                var rewardsDto = dto.rewardsForAllTiers[tier];
                int increment = dto.rewardIncrementAllTiers[dtoIndex];
                int questionsAmount = dto.questionsCountByTier[dtoIndex];
                // Time limits arrive in seconds; for example, 20 becomes 20000 ms.
                int timeLimitMs = dto.timeLimitsByTier[dtoIndex] * 1000;

                var tierModel = GetTriviaTier(rewardsDto, increment, questionsAmount, timeLimitMs);
                result.Add(tier, tierModel);

                dtoIndex++;
                tier++;
            }
            return result;
        }

        private TriviaQuestionModel GetTriviaFirstQuestion(TriviaQuestionDto[] dtos)
        {
            // With an empty question array the first question is null rather than an exception.
            var firstDto = dtos.FirstOrDefault();
            if (firstDto == null)
                return null;

            TriviaQuestionModel firstQuestion = ToQuestionModel(firstDto);
            return firstQuestion;
        }

        private TriviaQuestionModel ToQuestionModel(TriviaQuestionDto question)
        {
            return new TriviaQuestionModel(question.question_id, question.image, 
                _assetDtoConverter.Convert(question.asset), question.question, GetTierQuestionOptions(question.options));
        }

        private static TriviaQuestionModel.Option[] GetTierQuestionOptions(TriviaQuestionOptionDto[] options)
        {
            return options.Select(o => new TriviaQuestionModel.Option(o.option_id, o.option)).ToArray(options.Length);
        }

        private static TriviaTierModel GetTriviaTier(TriviaTierRewardsDto rewardsDto, 
            int tierIncrement, int questionsAmount, int timeLimitMs)
        {
            Dictionary<int, RewardsInfoModel> milestoneRewards = GetRewardsInfoMap(rewardsDto.milestoneRewards);
            // The big reward is the pack whose key equals the tier's question count.
            BigRewardModel bigReward = GetBigReward(rewardsDto.bigRewards, questionsAmount);
            return new TriviaTierModel(milestoneRewards, bigReward, tierIncrement, questionsAmount, timeLimitMs);
        }

        private static BigRewardModel GetBigReward(Dictionary<int, TriviaTierRewardsPackDto> bigRewards, int questionsCount)
        {
            int currentValue = 0;
            // A value of -1 marks that there is no previous big reward. A missing pack gives (0,
            // -1, false), and a pack with only current rewards gives (amount, -1, false). Only the
            // first reward of each list counts, and its amount is truncated to int.
            int oldValue = -1;

            if (bigRewards.TryGetValue(questionsCount, out var packDto))
            {
                currentValue = (int)packDto.currentRewards.First().amount;
                if (packDto.oldRewards.Length > 0)
                    oldValue = (int)packDto.oldRewards.First().amount;
            }

            return new BigRewardModel(currentValue, oldValue, oldValue != -1);
        }

        private static Dictionary<int, RewardsInfoModel> GetRewardsInfoMap(Dictionary<int, TriviaTierRewardsPackDto> rewardsPackDtosMap)
        {
            return rewardsPackDtosMap.ToDictionary(p => p.Key, p => GetRewardsInfo(p.Value));
        }

        private static RewardsInfoModel GetRewardsInfo(TriviaTierRewardsPackDto dto)
        {
            var previousReward = dto.oldRewards.Select(r => r.ToModel()).ToArray(dto.oldRewards.Length);
            var currentReward = dto.currentRewards.Select(r => r.ToModel()).ToArray(dto.currentRewards.Length);

            return new RewardsInfoModel(previousReward, currentReward);
        }
    }
}
