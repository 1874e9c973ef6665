/*
 * Describes one quest as received: ids, city, timing, progress against a goal, display texts,
 * related entities, layout and rewards. The is_global_bingo, is_global_slots and is_meta_quest
 * fields are ints rather than bools, and @params is left as an untyped object for the consumer to
 * interpret.
 */
using BB.Features.Assets.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Quests.Models;
using BB.Features.StyleUi.Common.Dto;

namespace BB.Features.Communication.User.Dto
{
    public class QuestDto
    {
        public string id;
        public int quest_version_id;
        public int city_id;
        public int is_global_bingo;
        public int is_global_slots;
        public int is_meta_quest;
        public int type;
        public string title;
        public long start_time;
        public long end_time;
        public string reward_header_text;
        public int progress;
        public int progress_goal;
        public string play_button_text;
        public string description1;
        public string description2;
        public string description3;
        public string description4;
        public string description5;
        public object @params;
        /// <summary>
        /// Starts as an empty array, so a payload that omits modes leaves it empty rather than
        /// null; an explicit null in the payload still overwrites it.
        /// </summary>
        public int[] modes = new int[0];
        public QuestRelationDto[] relations;
        public QuestLayoutDto layout_data;
        /// <summary>
        /// Same empty default as modes, so iterating rewards is possible when the field is absent.
        /// </summary>
        public RewardDto[] rewards = new RewardDto[0];
        public RewardBannerDto reward_banner;
    }

    /// <summary>
    /// Layout data: the main image both as a string and as an AssetDto, a deeplink action, and
    /// display switches for reward and modes.
    /// </summary>
    public class QuestLayoutDto
    {
        public string asset;
        public GameLinkActionDto action_deeplink;
        public string main_img;
        public AssetDto main_img_asset_dto;
        public string title;
        public string description;
        public bool show_reward;
        public bool show_modes;
        public int background_type;
        public int max_displayed_modes_amount;
    }

    /// <summary>
    /// Links the quest to other entities of the given type, by a single id or by a list of ids.
    /// </summary>
    public class QuestRelationDto
    {
        public QuestRelationEntityType type;
        public string id;
        public string[] ids;
    }

    /// <summary>
    /// Holds two optional style definitions for the quest reward banner.
    /// </summary>
    public class RewardBannerDto
    {
        public StyleUiDto quest_style_ui;
        public StyleUiDto bff_style_ui;
    }
}
