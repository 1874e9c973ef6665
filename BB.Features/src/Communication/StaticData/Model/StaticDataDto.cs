/*
 * Holds the full static-data payload carried in StaticDataResponse.payload, with one field per
 * data set. Each field matches a parameter of a StaticDataRepository.Collect overload. Cities
 * travel with city_config and map_cities_sequence, milestones with milestones_order, and
 * achievements with city_achievements.
 */
using System;
using System.Collections.Generic;

namespace BB.Features.Communication.StaticData.Model
{
    [Serializable]
    public class StaticDataDto
    {
        #region Achievement

        public Dto.AchievementDto[] achievements;

        #endregion

        #region Language

        public Dto.LanguageDto[] language;

        #endregion

        #region Cities

        /// <summary>
        /// Keys and values are numeric strings. The repository parses both sides with int.Parse, so
        /// a non-numeric entry throws FormatException.
        /// </summary>
        public Dictionary<string, string> boost_type;

        public BB.Features.Communication.StaticData.Dto.CityDto[] cities;
        public BB.Features.Communication.StaticData.Dto.MapMilestoneDto[] milestones;
        /// <summary>
        /// Ordered city ids; the repository stores an empty list in place of null.
        /// </summary>
        public int[] map_cities_sequence;
        public int[] milestones_order;

        #endregion

        #region Collections

        public Dto.CollectionItemDto[] collections;

        #endregion

        #region Dauber

        public Dto.DauberDto[] daubers;

        #endregion

        #region Powerup

        public Dto.PowerupDto[] powerups;

        #endregion

        #region Frames

        public Dto.FrameDto[] frames;

        #endregion

        #region Country

        public Dto.CountryDto[] countries;

        #endregion

        #region Level

        public Dto.LevelDto[] levels;

        #endregion

        #region Smiley

        public Dto.SmileyDto[] smilies;

        #endregion

        #region CityAchievement

        public Dto.CityAchievementDto[] city_achievements;

        #endregion

        #region CityConfig

        /// <summary>
        /// Keys are numeric strings that become int keys when the repository collects them.
        /// </summary>
        public Dictionary<string, Dto.CityConfigDto> city_config;

        #endregion

        #region Local notifications

        public Dto.LocalMobileNotificationDto[] local_mobile_notifications;

        #endregion

        #region Map sections

        public Dto.MapSectionsDto map_sections;

        #endregion

        public Dto.ConfigDto config;

        public Dto.SlotsDto slots;
    }
}
