/*
 * Holds the presentation and flow settings for one city. The static data delivers them in a map
 * keyed by numeric strings, and StaticDataRepository parses those keys with int.Parse to build its
 * int-keyed CityConfig lookup.
 */
using System;

namespace BB.Features.Communication.StaticData.Dto
{
    [Serializable]
    public class CityConfigDto
    {
        public int ball_id;
        public int card_id;
        public string shadow_card_color;
        public string bingo_animation;
        public string bingo_full_page_animation;
        public string postcard_timer_layout;
        public string show_tournament_entry_popup;
        public string show_individual_results;
        public string tournament_score_basis;
        public bool show_flash_ball;
        public int flash_ball_delay;
        public bool show_flash_bingo;
        public int flash_bingo_delay;
        public bool has_collections;
        public bool show_number_of_cards_buttons;
    }
}
