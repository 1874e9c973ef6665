/*
 * Maps a server QuestDto onto a QuestModel, handing rewards, banner styles, link actions and
 * assets to their own converters. Layout and relations each take one of two paths: server data is
 * copied when present, otherwise they are derived from the quest's city id. The city repository is
 * consulted only on the derived layout path, and three helpers each do their own lookup, so one
 * conversion can query the same city up to three times. The class keeps no state beyond its
 * injected dependencies, so each Convert call stands alone.
 */
using System;
using System.Linq;
using System.Text;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.GameLinks;
using BB.Features.Assets.Dto;
using BB.Features.StyleUi;
using BB.Features.Quests.Common;
using BB.Features.Quests.Models;
using BB.Features.Rewards.Converters;
using BB.Utils;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.Communication.User.Dto;
using BB.Features.Models.Rewards;
using GameLinkAction = BB.Features.FeaturedSystem.Actions.Model.GameLinkAction;
using QuestRelationEntityType = BB.Features.Quests.Models.QuestRelationEntityType;
using QuestType = BB.Features.Quests.Models.QuestType;
using RewardBannerDto = BB.Features.Communication.User.Dto.RewardBannerDto;

namespace BB.Features.Quests
{
    /// <summary>
    /// Converts server quest data into quest models, building a city-based layout when the server
    /// sends no layout.
    /// </summary>
    public class QuestDtoConverter : IQuestDtoConverter
    {
        /// <summary>
        /// Used as the scene argument for the link converter when a layout is derived from the
        /// city, so the link opens the city screen.
        /// </summary>
        private const string CityScreenName = "city";

        /// <summary>
        /// Only the city-derived layout helpers use this, so quests that carry layout_data never
        /// touch the repository.
        /// </summary>
        private readonly ICitiesRepository _citiesRepository;
        private readonly IStyleUiConverter _styleUiConverter;
        private readonly IAssetDtoConverter _assetDtoConverter;
        private readonly IGameLinkActionConverter _gameLinkActionConverter;

        public QuestDtoConverter(
            ICitiesRepository citiesRepository,
            IStyleUiConverter styleUiConverter,
            IGameLinkActionConverter gameLinkActionConverter,
            IAssetDtoConverter assetDtoConverter)
        {
            // Fields are assigned by name, so the differing order of parameters and assignments
            // has no effect.
            _citiesRepository = citiesRepository;
            _styleUiConverter = styleUiConverter;
            _assetDtoConverter = assetDtoConverter;
            _gameLinkActionConverter = gameLinkActionConverter;
        }

        public QuestModel Convert(QuestDto questDto)
        {
            // Initializers run top to bottom, so a null rewards array throws before any layout or
            // relation work is done. IsMegaQuest is true only for positive is_meta_quest values: 1
            // gives true, and 0 or -1 give false. The int-to-enum cast keeps any integer,
            // including ones QuestType does not name.
            return new QuestModel
            {
                Id = questDto.id,
                VersionId = questDto.quest_version_id,
                CityId = questDto.city_id,
                IsMegaQuest = questDto.is_meta_quest > 0,
                Type = (QuestType) questDto.type,
                Title = questDto.title,
                StartTime = questDto.start_time,
                EndTime = questDto.end_time,
                Progress = questDto.progress,
                ProgressGoal = questDto.progress_goal,
                Rewards = GetRewards(questDto),
                Modes = questDto.modes,
                Layout = GetLayout(questDto),
                Relations = GetRelation(questDto),
                RewardBanner = ConvertToRewardBannerModel(questDto.reward_banner)
            };
        }

        private RewardBannerModel ConvertToRewardBannerModel(RewardBannerDto dto)
        {
            // A missing banner gives a null RewardBanner rather than an empty model, so readers of
            // RewardBanner must handle null.
            if (dto == null)
            {
                return null;
            }

            // The quest style is the first constructor argument and the bff style the second; keep
            // this order if either changes.
            return new RewardBannerModel(_styleUiConverter.ConvertToStyleUiModel(dto.quest_style_ui), _styleUiConverter.ConvertToStyleUiModel(dto.bff_style_ui));
        }

        private static RewardModel[] GetRewards(QuestDto dto)
        {
            // A null rewards array throws here; the converter never checks for it.
            return dto.rewards.Select(x => RewardDataConverter.ToModel(x)).ToArray(dto.rewards.Length);
        }

        /// <summary>
        /// On the server path, a max_displayed_modes_amount of 0 falls back to the default constant
        /// while 4 stays 4; a missing action_deeplink leaves LinkAction null. Both paths take
        /// EndTime from the quest itself, not from the layout data.
        /// </summary>
        private LayoutModel GetLayout(QuestDto dto)
        {
            // With layout data the server drives the layout; without it the layout is built from
            // the quest's city.
            return dto.layout_data != null
                ? new LayoutModel
                {
                    IsCityRelatedModel = false,
                    LinkAction = dto.layout_data.action_deeplink != null ? GetGameLinkAction(dto.layout_data.action_deeplink) : null,
                    MainImagePath = dto.layout_data.main_img,
                    MainImageAssetModel = _assetDtoConverter.Convert(dto.layout_data.main_img_asset_dto),
                    Asset = dto.layout_data.asset,
                    Title = dto.layout_data.title,
                    Description = dto.layout_data.description,
                    NeedToShowReward = dto.layout_data.show_reward,
                    NeedToShowModes = dto.layout_data.show_modes,
                    BackgroundType = (CityQuestTileBackgroundType) dto.layout_data.background_type,
                    EndTime = dto.end_time,
                    MaxDisplayedModes = dto.layout_data.max_displayed_modes_amount == 0 ? QuestsConstants.QuestMaxDisplayedModesAmountDefault : dto.layout_data.max_displayed_modes_amount
                }
                : new LayoutModel
                {
                    IsCityRelatedModel = true,
                    LinkAction = GetCityGameLink(dto.city_id),
                    Asset = QuestsConstants.CityLayout,
                    Title = dto.title,
                    Description = GetQuestDescription(dto),
                    NeedToShowReward = true,
                    MainImagePath = GetMainImagePath(dto.city_id),
                    NeedToShowModes = NeedToShowModeIndicator(dto),
                    BackgroundType = GetCityQuestDescriptionBackgroundType(dto.city_id),
                    EndTime = dto.end_time,
                    MaxDisplayedModes = QuestsConstants.QuestMaxDisplayedModesAmountDefault
                };
        }

        /// <summary>
        /// Joins descriptions 1 to 5 with no separator, skipping null or empty ones. For example,
        /// "Win " and "3 games" give "Win 3 games".
        /// </summary>
        private string GetQuestDescription(QuestDto dto)
        {
            // With every description null or empty, the result is an empty string, not null.
            var builder = new StringBuilder();

            if (!dto.description1.IsNullOrEmpty())
            {
                builder.Append(dto.description1);
            }

            if (!dto.description2.IsNullOrEmpty())
            {
                builder.Append(dto.description2);
            }

            if (!dto.description3.IsNullOrEmpty())
            {
                builder.Append(dto.description3);
            }

            if (!dto.description4.IsNullOrEmpty())
            {
                builder.Append(dto.description4);
            }

            if (!dto.description5.IsNullOrEmpty())
            {
                builder.Append(dto.description5);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Expects a non-null dto; GetLayout checks action_deeplink before it calls this.
        /// </summary>
        private GameLinkAction GetGameLinkAction(GameLinkActionDto actionDto)
        {
            return _gameLinkActionConverter.Convert(actionDto.asset, actionDto.scene);
        }

        /// <summary>
        /// Links to the "city" screen, passing the city id as the asset, so city 12 becomes ("12",
        /// "city").
        /// </summary>
        private GameLinkAction GetCityGameLink(Int32 CityId)
        {
            // Unlike the other city helpers this has no positive-id guard, so city 0 still yields
            // the link ("0", "city").
            return _gameLinkActionConverter.Convert(CityId.ToString(), CityScreenName);
        }

        /// <summary>
        /// With no relations from the server, one City relation is made from the city id, or none
        /// if the city id is 0.
        /// </summary>
        private RelationModel[] GetRelation(QuestDto dto)
        {
            if (dto.relations == null)
            {
                // The check is != 0, not > 0, so a negative city id such as -3 still produces a
                // City relation with Id "-3".
                return dto.city_id != 0
                    ? new[] {new RelationModel {Type = QuestRelationEntityType.City, Id = dto.city_id.ToString(), Ids = Array.Empty<string>()}}
                    : Array.Empty<RelationModel>();
            }

            // One model per server relation, in the same order; type and id are copied unchanged.
            var relations = new RelationModel[dto.relations.Length];
            for (var i = 0; i < dto.relations.Length; ++i)
            {
                // Null id lists become empty arrays, so later code never has to check for null.
                relations[i] = new RelationModel {Type = dto.relations[i].type, Id = dto.relations[i].id, Ids = dto.relations[i].ids ?? Array.Empty<string>()};
            }

            return relations;
        }

        private CityQuestTileBackgroundType GetCityQuestDescriptionBackgroundType(Int32 CityId)
        {
            // Non-positive city ids skip the repository lookup, because they do not name a city.
            if (CityId <= 0)
            {
                return CityQuestTileBackgroundType.None;
            }

            // Any positive id is looked up. Bingo maps to Bingo, Slots to Slot, and every other
            // city type to None.
            var type = _citiesRepository.Get(CityId).Type;
            switch (type)
            {
                case CityType.Bingo: return CityQuestTileBackgroundType.Bingo;
                case CityType.Slots: return CityQuestTileBackgroundType.Slot;
                default: return CityQuestTileBackgroundType.None;
            }
        }

        /// <summary>
        /// Mode indicators are shown only for non-mega quests whose city is a Bingo city.
        /// </summary>
        private Boolean NeedToShowModeIndicator(QuestDto dto)
        {
            // Mega quests return before the repository lookup, so no city is queried for them.
            if (dto.is_meta_quest > 0)
            {
                return false;
            }

            if (dto.city_id <= 0)
            {
                return false;
            }

            // This is a second lookup of the same city that GetCityQuestDescriptionBackgroundType
            // already did; results are not shared between the helpers.
            var cityType = _citiesRepository.Get(dto.city_id).Type;
            return cityType == CityType.Bingo;
        }

        /// <summary>
        /// City 7 of type "bingo" gives
        /// "dynamic/bingo/city_7/postcard_small/postcard_small.object"; ids of 0 or below give an
        /// empty string.
        /// </summary>
        private string GetMainImagePath(Int32 CityId)
        {
            if (CityId <= 0)
            {
                return String.Empty;
            }

            // The city type's string form becomes the second path segment, so the path changes if
            // TypeAsString's output changes.
            var cityType = _citiesRepository.Get(CityId).TypeAsString();
            return $"dynamic/{cityType}/city_{CityId}/postcard_small/postcard_small.object";
        }
    }
}
