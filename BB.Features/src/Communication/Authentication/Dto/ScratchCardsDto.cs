/*
 * Scratch card payload: save-up id, widget type, widget rewards, game template type, game data,
 * items on cards and timer.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using BB.Features.ScratchCards.Communication.Dto;
namespace BB.Features.Communication.Authentication.Dto
{
    public class ScratchCardsDto
    {
        public int save_up_id;
        public PreRoundWidgetType widgetType;
        public ScratchCardsWidgetRewardsDto bcs_widget_rewards;
        /// <summary>
        /// Game template type comes from a type nested inside SaveUpGame.
        /// </summary>
        public SaveUpGame.SaveUpGameType game_template_id;
        public ScratchCardsGameDataDto game_data;
        /// <summary>
        /// Nested dictionaries keyed by integers parsed from JSON property names.
        /// </summary>
        public Dictionary<int, Dictionary<int, ItemsOnCardsDto>> items_on_cards;
        public ScratchCardsTimerDto timer;
    }
}
