/*
 * Turns the story_trail part of a city module payload into info, mini-game, progress and summary
 * models, keeps them, and tells the module collector whether the feature is active. Collect must
 * run before the other members are used, because SkinName, UpdateMiniGameData and UpdateQuestModel
 * read the models it sets. Later Collect calls replace the info, mini-game and progress models but
 * merge each new summary into the first one. The update methods change the kept models in place,
 * so any holder of the same instances sees the change.
 */
using System;
using System.Linq;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using XLog;
using StoryTrailConfig = BB.Bingo.RoomModules.StoryTrail.Common.Models.StoryTrailConfig;
using StoryTrailInfoModel = BB.Bingo.RoomModules.StoryTrail.Common.Models.StoryTrailInfoModel;
using StoryTrailMiniGameModel = BB.Bingo.RoomModules.StoryTrail.Common.Models.StoryTrailMiniGameModel;
using StoryTrailProgressModel = BB.Bingo.RoomModules.StoryTrail.Common.Models.StoryTrailProgressModel;
using StoryTrailSummaryModel = BB.Bingo.RoomModules.StoryTrail.Common.Models.StoryTrailSummaryModel;

namespace BB.Bingo.RoomModules.StoryTrail.Common
{
    internal class StoryTrailInfoProvider : IStoryTrailInfoProvider, IModuleCollector
    {
        private readonly IStoryTrailDataConverter _storyTrailDataConverter;

        public StoryTrailInfoProvider(IStoryTrailDataConverter storyTrailDataConverter)
        {
            _storyTrailDataConverter = storyTrailDataConverter;
        }

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            var storyTrailDto = modulesDto.story_trail;
            // A payload without story_trail leaves every model as it was, so the returned activity
            // comes from the last payload that had one.
            if (storyTrailDto != null)
            {
                InfoModel = _storyTrailDataConverter.ToInfoModel(storyTrailDto);
                MiniGameModel = _storyTrailDataConverter.ToMiniGameModel(storyTrailDto);
                ProgressModel = _storyTrailDataConverter.ToProgressModel(storyTrailDto);
                var summaryModel = _storyTrailDataConverter.ToSummaryModel(storyTrailDto.summary);
                // The first summary is kept as it is, and later ones are merged into it so
                // rewards, milestones and quests build up across payloads.
                if (SummaryModel == null)
                {
                    SummaryModel = summaryModel;
                }
                else
                {
                    UpdateSummaryModel(summaryModel);
                }
            }

            return new CollectResult(Id, Type, IsActive);
        }
        public bool IsActive => InfoModel != null;
        public bool IsMiniGameActive => MiniGameModel != null;
        /// <summary>
        /// Requires InfoModel, so it can only be read while IsActive is true.
        /// </summary>
        public string SkinName => InfoModel.SkinName;
        public string Id => "story_trail";
        public ModuleType Type => ModuleType.PlugIn;
        public StoryTrailInfoModel InfoModel { get; private set; }
        public StoryTrailMiniGameModel MiniGameModel { get; private set; }
        public StoryTrailProgressModel ProgressModel { get; private set; }
        public StoryTrailSummaryModel SummaryModel { get; private set; }
        public StoryTrailConfig Config { get; set; }

        public void UpdateMiniGameData(StoryTrailMiniGameModel newMiniGameModel)
        {
            MiniGameModel = newMiniGameModel;
            // Progress fields are copied from the new mini-game model, so ProgressModel must
            // already have been set by Collect.
            ProgressModel.World = newMiniGameModel.World;
            ProgressModel.Quest = newMiniGameModel.Quest;
            ProgressModel.CurrentPosition = newMiniGameModel.CurrentPosition;
            ProgressModel.GrandRewards = newMiniGameModel.GrandRewards;
        }
        
        public void UpdateQuestModel(Communication.Processor.Result.StoryTrailGetQuestMessageResult result)
        {
            var quest = MiniGameModel.Quest;
            quest.ShouldTutorialPopupBeShown = false;
            quest.Cycle = result.Cycle;
            quest.RequiredItemsCount = result.RequiredItemsCount;
            quest.Rewards = result.Rewards;
            // The new cycle starts with no items collected and the tutorial popup turned off.
            quest.CollectedItemsCount = 0;
        }

        public void UpdateSummaryModel(StoryTrailSummaryModel summaryModel)
        {
            SummaryModel.GrandRewards.AddRange(summaryModel.GrandRewards);
            SummaryModel.Milestones.AddRange(summaryModel.Milestones);
            SummaryModel.ClaimRewards.AddRange(summaryModel.ClaimRewards);
            UpdateSummaryQuests(summaryModel.Quests);
        }

        private void UpdateSummaryQuests(System.Collections.Generic.List<Models.StoryTrailSummaryQuestModel> quests)
        {
            if (!quests.Any())
            {
                return;
            }
            // At most one open quest is matched: the first one that is not completed carries over
            // into the new batch.
            var uncompletedQuest = SummaryModel.Quests.FirstOrDefault(q => q.IsCompleted == false);
            if (uncompletedQuest != null)
            {
                // The continuing quest is the incoming one whose starting count equals the open
                // quest's running total. For example, a total of 12 matches InitialItemsCount 12,
                // and its CurrentCollectedItemsCount of 5 lifts the total to 17. That quest is
                // removed from the caller's list so only new quests are appended.
                var nextQuest = quests.First(q => q.InitialItemsCount == uncompletedQuest.TotalCollectedItemsCount);
                uncompletedQuest.TotalCollectedItemsCount += nextQuest.CurrentCollectedItemsCount;
                uncompletedQuest.CurrentCollectedItemsCount += nextQuest.CurrentCollectedItemsCount;
                quests.Remove(nextQuest);
                SummaryModel.Quests.AddRange(quests);

                return;
            }
            SummaryModel.Quests.AddRange(quests);
        }
    }
}
