/*
 * Builds the level-progress component for round results. It creates the view through the UI
 * factory, looks up the entries for the current and following levels, and passes them on with the
 * experience earned inside the current level.
 */
using BB.Assets;
using BB.Features.RoundResults.View.Components;
using BB.Features.User.Inventory.Levels;
using BB.Features.User.Models;
using System;

namespace BB.Features.RoundResults
{
    public class LevelProgressComponentFactory : ILevelProgressComponentFactory
    {
        private readonly ILevelInfoRepository _levelInfoRepository;
        private readonly IUiFactory _uiFactory;

        public LevelProgressComponentFactory(ILevelInfoRepository levelInfoRepository, IUiFactory uiFactory)
        {
            _levelInfoRepository = levelInfoRepository;
            _uiFactory = uiFactory;
        }

        public ILevelProgressRoundResultViewComponent Create(long level, long xp)
        {
            var levelProgress = _uiFactory.Create<ILevelProgressRoundResultViewComponent>(true);
            var levelData = _levelInfoRepository.Get(level);
            var nextLevelData = _levelInfoRepository.Get(level + 1);
            // XP is counted from the current level's floor and clamped at zero. For example, xp
            // 1250 with MinExperience 1000 gives 250, while xp 900 gives 0.
            var xpValue = Math.Max(0, xp - levelData.MinExperience);
            levelProgress.SetLevelData(levelData, nextLevelData, xpValue);
            return levelProgress;
        }
    }
}
