/*
 * Builds level info for a level number from its experience thresholds: a level spans from the
 * experience needed for it to the experience needed for the next level. Each threshold comes from
 * the custom table first, then from static data, then from a cubic formula.
 */
using System;
using System.Collections.Generic;
using BB.Features.Communication.StaticData;
using BB.Features.Communication.StaticData.Dto;
using BB.Features.User.Models;

namespace BB.Features.User.Inventory.Levels
{
	internal class StaticLevelInfoRepository : IStaticLevelInfoRepository
	{
		private const float MultA = 3.5f;
		private const float MultB = 50;
		private const float MultC = 2000;
		private const float MultD = 0;

		private readonly IStaticDataRepository _repository;

		public StaticLevelInfoRepository(IStaticDataRepository repository)
		{
			_repository = repository;
		}

		public LevelInfoModel Get(long id, Dictionary<long, LevelDto> customLevels)
		{
			return GetCustomLevelModel(id, customLevels);
		}

		private LevelInfoModel GetCustomLevelModel(long level, Dictionary<long, LevelDto> customLevels)
		{
			return new LevelInfoModel
			{
				Level = level,
				MinExperience = GetExperienceRequired(level, customLevels),
				MaxExperience = GetExperienceRequired(level + 1, customLevels)
			};
		}

		private long GetExperienceRequired(long level, Dictionary<long, LevelDto> customLevels)
		{
            // A custom entry wins over static data for the same level.
            if (customLevels.TryGetValue(level, out var levelDto))
            {
                return levelDto.xp_required;
            }
            
            if (_repository.Level.TryGetValue(level, out levelDto))
            {
                return levelDto.xp_required;
            }
            
            // Fallback formula, truncated to long; for example, level 1 gives 3.5 + 50 + 2000 + 0
            // = 2053.5, stored as 2053.
            return (long) (Math.Pow(level, 3) * MultA + Math.Pow(level, 2) * MultB + level * MultC + MultD);
        }
    }
}
