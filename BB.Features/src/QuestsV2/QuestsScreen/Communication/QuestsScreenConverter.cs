/*
 * Maps quests screen response DTOs to screen models. The view config becomes a model only when the
 * server reports quests as available. The daily tab becomes a tab model holding the converted
 * daily tiles, an optional promo tile and the reset delay as a TimeSpan. Style views and deep
 * links are handed to the shared style and game link converters, and null inputs give null models.
 */
using System;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.GameLinks;
using BB.Features.StyleUi;
using BB.Features.StyleUi.Common.Dto;
using BB.Features.StyleUi.Common.Models;
using BB.Features.QuestsV2.QuestsScreen.Communication.Contract;
using BB.Features.QuestsV2.QuestsScreen.Communication.Dtos;
using BB.Features.QuestsV2.QuestsScreen.Models;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Models;
using BB.Utils;

namespace BB.Features.QuestsV2.QuestsScreen.Communication
{
    internal class QuestsScreenConverter : IQuestsScreenConverter
    {
        private readonly IStyleUiConverter _styleUiConverter;
        private readonly IGameLinkActionConverter _gameLinkActionConverter;

        public QuestsScreenConverter(
            IStyleUiConverter styleUiConverter,
            IGameLinkActionConverter gameLinkActionConverter)
        {
            _styleUiConverter = styleUiConverter;
            _gameLinkActionConverter = gameLinkActionConverter;
        }

        public QuestsScreenViewConfigModel ConvertToViewConfigModel(ScreenViewConfigResponseDto response)
        {
            // This null is what the communication service turns into an empty result; viewConfig
            // is never read in that case.
            if (!response.isQuestsAvailable)
            {
                return null;
            }

            return new QuestsScreenViewConfigModel(response.viewConfig.panelSkin);
        }

        public DailyTabModel ConvertToDailyTabModel(DailyTabDataResponseDto response)
        {
            DailyTabDto tab = response.dailyTab;

            // secondsToReset is read as whole seconds, so 3600 gives a one hour TimeSpan. The
            // promo tile is converted only when present.
            return new DailyTabModel(
                dailyTileModels: tab.tiles.SelectArraySafe(ConvertToDailyTileModel),
                promoTileModel: tab.promoTile != null ? ConvertToPromoTileModel(tab.promoTile) : null,
                timeToReset: TimeSpan.FromSeconds(tab.secondsToReset)
            );
        }

        /// <summary>
        /// Daily tiles get the Daily tile type, so their assets resolve under the daily folder. The
        /// skin is passed as received, and a null skin later falls back to the default tile skin in
        /// the path resolver.
        /// </summary>
        private DailyTileModel ConvertToDailyTileModel(DailyTileDto dto)
        {
            return new DailyTileModel(
                id: dto.id,
                assetModel: new QuestTileAssetModel(QuestsScreenTileType.Daily, dto.skin),
                isCompleted: dto.isCompleted,
                titleViewModel: ConvertToStyleUiModelSafe(dto.titleView),
                targetViewModel: ConvertToStyleUiModelSafe(dto.targetView),
                progressBarModel: ConvertToProgressBarModel(dto.progress),
                promisedRewardViewModel: ConvertToStyleUiModelSafe(dto.promisedReward),
                gameLinkAction: ConvertToGameLinkActionSafe(dto.deepLink)
            );
        }

        /// <summary>
        /// The promo tile keeps only its id and asset; the other fields of the same DTO type are
        /// not used, and the Promo type selects the promo folder.
        /// </summary>
        private static PromoTileModel ConvertToPromoTileModel(DailyTileDto dto)
        {
            return new PromoTileModel(
                id: dto.id,
                assetModel: new QuestTileAssetModel(QuestsScreenTileType.Promo, dto.skin)
            );
        }

        private static QuestTileProgressBarModel ConvertToProgressBarModel(TileProgressDto dto)
        {
            return new QuestTileProgressBarModel(
                current: dto.current,
                goal: dto.goal
            );
        }

        /// <summary>
        /// A missing style view yields null instead of being passed to the style converter.
        /// </summary>
        private StyleUiModel ConvertToStyleUiModelSafe(StyleUiDto dto)
        {
            if (dto == null)
            {
                return null;
            }

            return _styleUiConverter.ConvertToStyleUiModel(dto);
        }

        /// <summary>
        /// The converter takes destination first, then link.
        /// </summary>
        private GameLinkAction ConvertToGameLinkActionSafe(TileGameLinkDto dto)
        {
            if (dto == null)
            {
                return null;
            }

            return _gameLinkActionConverter.Convert(dto.destination, dto.link);
        }
    }
}
