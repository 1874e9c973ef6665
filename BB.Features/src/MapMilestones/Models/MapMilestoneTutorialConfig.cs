using BB.Features.FeaturedSystem.Dto;
using Monosyne.Common.Attributes;
using Newtonsoft.Json;

namespace BB.Features.MapMilestones.Models
{
    /// <summary>
    /// Switches for the map-milestone tutorial steps; each defaults to false, so a step stays off
    /// unless the config enables it.
    /// </summary>
    public class MapMilestoneTutorialConfig : GameConfigBase
    {
        #region Fields

        /// <summary>
        /// Флаг определяет, будет ли показано обучение rule book.
        /// </summary>
        [Default(false)]
        public bool rule_book_step_is_available;

        /// <summary>
        /// Флаг определяет, будет ли показано обучение бонусной локации.
        /// </summary>
        [Default(false)]
        public bool bonus_rooms_step_is_available;

        /// <summary>
        /// Флаг определяет, будет ли показан попап с описанием бонусной локации
        /// </summary>
        [Default(false)]
        public bool bonus_rooms_star_popup_step_is_available;

        /// <summary>
        /// Флаг определяет, будет ли показан попап с описанием режима второго и третьего уровня.
        /// </summary>
        [Default(false)]
        public bool higher_modes_step_is_available;
        
        /// <summary>
        /// Флаг определяет, будет ли показано обучение, связанное с первой полученной звездой.
        /// </summary>
        [Default(false)]
        public bool first_star_received_step_is_available;
        
        /// <summary>
        /// Флаг определяет, будет ли показано обучение, с первой полученной коллекционкой за квест.
        /// </summary>
        [Default(false)]
        public bool first_objective_completed_step_is_available;
        #endregion
    }
}
