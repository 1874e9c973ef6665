/*
 * Converts the coloring feature's server response DTOs into client models, and converts drawing
 * area models back into DTOs. Each public Convert method passes its DTO and a private builder to
 * the save-up converter, which produces the SaveUpDataModel wrapper. Most builders first build a
 * painters map from the response's color and pattern dictionaries. They then pass that map down to
 * the studio, drawing, area and palette conversions, so each area's painter type and id resolve to
 * a shared painter model. Feature lists are created through the feature factory, and reward view
 * lists are built with their reward Id cleared.
 */
namespace BB.Features.Coloring.Common.Converters
{
	using System;
	using System.Linq;
	using Communication.Dto;
	using Communication.Dto.Drawing;
	using Communication.Dto.Root;
	using FeaturedSystem.Features;
	using FeaturedSystem.Features.Model;
	using Models;
	using Models.Drawing;
	using Models.Palette;
	using Monosyne;
	using SaveUpGame.Common;
	using User.Avatar;
	using Utils;
	using BB.Utils;
	using Common.Models.Palette;
	using Feed.Model;
	using BB.Features.Common.Extension;
	using BB.Features.Models.Rewards;
	using MonosyneExt;
	using Rewards.Converters;
	using BB.Features.Communication.Rewards.Dto;

	internal class ColoringConverter : IColoringConverter
	{
		/// <summary>
		/// Turns feature DTOs into FeatureModel instances: the lists in each response and the
		/// single feature attached to a time-limited palette pack.
		/// </summary>
		private readonly IFeatureFactory _featureFactory;
		private readonly ISaveUpDataModelConverter _saveUpDataModelConverter;

		public ColoringConverter(IFeatureFactory featureFactory, ISaveUpDataModelConverter saveUpDataModelConverter)
		{
			_featureFactory = featureFactory;
			_saveUpDataModelConverter = saveUpDataModelConverter;
		}

		/// <summary>
		/// The public converters differ only in the builder they pass, so response-specific mapping
		/// lives in the private Internal methods below.
		/// </summary>
		public SaveUpDataModel<ColoringStudioDataModel> ConvertToStudioDataModel(ColoringGetStudioDataResponseDto dto)
		{
			return _saveUpDataModelConverter.Convert(dto, ConvertToStudioDataModelInternal);
		}

		public SaveUpDataModel<ColoringDrawingDataModel> ConvertToDrawingDataModel(ColoringGetDrawingDataResponseDto dto)
		{
			return _saveUpDataModelConverter.Convert(dto, ConvertToDrawingDataModelInternal);
		}

		public SaveUpDataModel<ColoringSyncDrawingModel> ConvertToSyncDrawingModel(ColoringSyncDrawingResponseDto dto)
		{
			return _saveUpDataModelConverter.Convert(dto, ConvertToSyncDrawingInternal);
		}

		public SaveUpDataModel<ColoringSubmitDrawingModel> ConvertToSubmitDrawingModel(ColoringSubmitDrawingResponseDto dto)
		{
			return _saveUpDataModelConverter.Convert(dto, ConvertToSubmitDrawingModelInternal);
		}

		public SaveUpDataModel<ColoringCloseDrawingModel> ConvertToCloseDrawingModel(ColoringCloseDrawingResponseDto dto)
		{
			return _saveUpDataModelConverter.Convert(dto, ConvertToCloseDrawingModelInternal);
		}

		public SaveUpDataModel<ColoringPlayerGalleryModel> ConvertToPlayerGalleryModel(ColoringGetPlayerGalleryResponseDto dto)
		{
			return _saveUpDataModelConverter.Convert(dto, ConvertToPlayerGalleryModelInternal);
		}

		public SaveUpDataModel<ColoringGalleryUserModel[]> ConvertToGetPlayersModel(ColoringGetPlayersResponseDto dto)
		{
			// The players response carries no painters map, so only the friends array is mapped,
			// one gallery user per entry.
			return _saveUpDataModelConverter.Convert(dto,d => d.friends.SelectArray(ConvertToGalleryUserModel));
		}

		public SaveUpDataModel<FeatureModel[]> ConvertToCloseStudioFeaturesModel(ColoringCloseStudioResponseDto dto)
		{
			return _saveUpDataModelConverter.Convert(dto, d => _featureFactory.CreateMany(d.featuresStudioClose));
		}

		/// <summary>
		/// Works in the reverse direction: area id, painter type and painter id go into id, pt and
		/// pi, the same fields ConvertToDrawingAreasModel reads back.
		/// </summary>
		public ColoringDrawingAreaDto[] ConvertToAreasDto(ColoringDrawingAreaModel[] models)
		{
			return models.SelectArray(m=>new ColoringDrawingAreaDto {id = m.AreaId, pt = m.Painter.Type, pi = m.Painter.Id});
		}

		private ColoringStudioDataModel ConvertToStudioDataModelInternal(ColoringGetStudioDataResponseDto dto)
		{
			// The map is built before the constructor call because the drawing, the editor palette
			// and the auto-painted areas all look painters up in it.
			var paintersMap = ConvertToPaintersMapModel(dto.paintersMap);
			return new ColoringStudioDataModel(
				ConvertToGameDataModel(dto.gameData),
				ConvertToStudioModel(dto.studio, paintersMap),
				_featureFactory.CreateMany(dto.featuresAddColoringItem),
				_featureFactory.CreateMany(dto.featuresStudioOpen),
				_featureFactory.CreateMany(dto.featuresDonation)
				);
		}

		private ColoringDrawingDataModel ConvertToDrawingDataModelInternal(ColoringGetDrawingDataResponseDto dto)
		{
			var paintersMap = ConvertToPaintersMapModel(dto.paintersMap);
			return new ColoringDrawingDataModel(
				ConvertToGameDataModel(dto.gameData),
				ConvertToDrawingModel(dto.drawing, paintersMap),
				ConvertToEditorModel(dto.editor, paintersMap),
				Feedpost.FromBragInfo(dto.bragInfo),
				ConvertToDrawingAreasModel(dto.autoPaintedAreas, paintersMap),
				dto.galleryUser == null ? null : ConvertToGalleryUserModel(dto.galleryUser),
				_featureFactory.CreateMany(dto.featuresAddColoringItem),
				_featureFactory.CreateMany(dto.featuresOutOfColoringItem),
				dto.isTutorialActive,
				ConvertToMissionModel(dto.mission)
				);
		}

		private static ColoringSyncDrawingModel ConvertToSyncDrawingInternal(ColoringSyncDrawingResponseDto dto)
		{
			var paintersMap = ConvertToPaintersMapModel(dto.paintersMap);
			return new ColoringSyncDrawingModel(
				ConvertToGameDataModel(dto.gameData),
				ConvertToDrawingModel(dto.drawing, paintersMap),
				ConvertToMissionModel(dto.mission)
				);
		}

		private ColoringSubmitDrawingModel ConvertToSubmitDrawingModelInternal(ColoringSubmitDrawingResponseDto dto)
		{
			var paintersMap = ConvertToPaintersMapModel(dto.paintersMap);
			// Starts from None and ORs in one flag per completed level. For example, a drawing
			// that finished its page but not the studio yields Drawing | Page.
			var completedPart = ColoringCompletedPart.None;
			if (dto.isDrawingCompleted)
			{
				completedPart |= ColoringCompletedPart.Drawing;
			}
			if (dto.isSpreadCompleted)
			{
				completedPart |= ColoringCompletedPart.Page;
			}
			if (dto.isStudioCompleted)
			{
				completedPart |= ColoringCompletedPart.Studio;
			}
			return new ColoringSubmitDrawingModel(
				ConvertToGameDataModel(dto.gameData),
				ConvertToDrawingModel(dto.drawing, paintersMap),
				dto.drawingCompleteRewards.SelectArray(r => r.Id),
				CreateRewardViewModels(dto.drawingCompleteRewardViews),
				Feedpost.FromBragInfo(dto.drawingCompleteBragInfo),
				_featureFactory.CreateMany(dto.spreadCompleteFeatures),
				dto.studioCompleteRewards.SelectArray(r => r.Id),
				CreateRewardViewModels(dto.studioCompleteRewardViews),
				Feedpost.FromBragInfo(dto.studioCompleteBragInfo),
				ConvertToDrawingAreasModel(dto.autoPaintedAreas, paintersMap),
				dto.bonusDrawing != null ? ConvertToDrawingModel(dto.bonusDrawing, paintersMap) : null,
				dto.showReCompleteTutorial,
				completedPart,
				ConvertToMissionModel(dto.mission)
				);
		}

		private static ColoringCloseDrawingModel ConvertToCloseDrawingModelInternal(ColoringCloseDrawingResponseDto dto)
		{
			var paintersMap = ConvertToPaintersMapModel(dto.paintersMap);
			return new ColoringCloseDrawingModel(
				ConvertToGameDataModel(dto.gameData),
				ConvertToDrawingModel(dto.drawing, paintersMap)
				);
		}

		private static ColoringPlayerGalleryModel ConvertToPlayerGalleryModelInternal(ColoringGetPlayerGalleryResponseDto dto)
		{
			var paintersMap = ConvertToPaintersMapModel(dto.paintersMap);
			return new ColoringPlayerGalleryModel(
				dto.drawings.SelectArray(d => ConvertToDrawingShortModel(d, paintersMap)),
				Feedpost.FromBragInfo(dto.bragInfo)
				);
		}

		private static ColoringStudioModel ConvertToStudioModel(ColoringStudioDto dto, ColoringPaintersMapModel paintersMap)
		{
			// Each page keeps its order number and last active drawing number, and every drawing
			// on it resolves painters through the shared map.
			var pages = dto.pages.SelectArray(p=>new ColoringPageModel(p.orderNumber,p.lastActiveDrawingNumber, p.drawings.SelectArray(d=>ConvertToDrawingModel(d,paintersMap))));
			var bonusDrawing = dto.bonusDrawing != null ? ConvertToDrawingModel(dto.bonusDrawing, paintersMap) : null;
			return new ColoringStudioModel(dto.lastActivePageNumber,pages,bonusDrawing,dto.isTutorialActive);
		}

		private static ColoringProgressModel ConvertToProgressModel(ColoringProgressDto dto)
		{
			return new ColoringProgressModel(dto.completionPercent,CreateRewardViewModels(dto.rewardViews));
		}

		private static ColoringDrawingModel ConvertToDrawingModel(ColoringDrawingDto dto, ColoringPaintersMapModel paintersMap)
		{
			var areas = ConvertToDrawingAreasModel(dto.areas, paintersMap);
			return new ColoringDrawingModel(dto.id, dto.themeId, dto.isBonus, dto.orderNumber, dto.status, dto.areasTotalCount, dto.areasPainted, areas, CreateRewardViewModels(dto.rewardViews));
		}

		private static ColoringDrawingBasicModel ConvertToDrawingShortModel(ColoringDrawingShortDto dto, ColoringPaintersMapModel paintersMap)
		{
			var areas = ConvertToDrawingAreasModel(dto.areas, paintersMap);
			return new ColoringDrawingBasicModel(dto.id, dto.themeId, dto.isBonus, areas);
		}

		/// <summary>
		/// Each area DTO's pt selects the colors or patterns dictionary, and pi is the key looked
		/// up in it. This means pi must exist in the map for that type. Any other painter type
		/// throws ArgumentOutOfRangeException, which fails the whole conversion.
		/// </summary>
		private static ColoringDrawingAreaModel[] ConvertToDrawingAreasModel(ColoringDrawingAreaDto[] dtos, ColoringPaintersMapModel paintersMap)
		{
			return dtos.SelectArray(dto =>
			{
				ColoringPainterModelBase painter;
				switch (dto.pt)
				{
					case ColoringPainterType.Color:
						painter = paintersMap.Colors[dto.pi];
						break;
					case ColoringPainterType.Pattern:
						painter = paintersMap.Patterns[dto.pi];
						break;
					default:
						throw new ArgumentOutOfRangeException(nameof(dto.pt), dto.pt, null);
				}
				// The third constructor argument is false for every area converted from a DTO.
				return new ColoringDrawingAreaModel(dto.id, painter, false);
			});
		}

		private static ColoringMissionModel ConvertToMissionModel(ColoringMissionDto dto)
		{
			return new ColoringMissionModel(
				dto.areasPaintedTarget,
				dto.wonRewards.SelectArray(r=>RewardDataConverter.ToModel(r)),
				CreateRewardViewModels(dto.wonRewardViews)
				);
		}

		private static ColoringGalleryUserModel ConvertToGalleryUserModel(ColoringGalleryUserDto dto)
		{
			// The third argument is always false. The last one is true only when the user has a
			// last submitted drawing date.
			return new ColoringGalleryUserModel(dto.userId, dto.userName, false, UserAvatarConverter.ToModel(dto.avatar), dto.frameId, dto.lastDrawingSubmittedDate.HasValue);
		}

		private static ColoringGameDataModel ConvertToGameDataModel(ColoringGameDataDto dto)
		{
			return new ColoringGameDataModel(
				dto.themeId,
				dto.coloringId,
				dto.coloringItemBalance,
				ConvertToProgressModel(dto.progress),
				dto.timeEndDate?.ToDateTime()
				);
		}

		private ColoringEditorModel ConvertToEditorModel(ColoringEditorDto dto, ColoringPaintersMapModel paintersMap)
		{
			return new ColoringEditorModel(
				dto.undoCount,
				dto.numberOfAreasToSync,
				dto.failedSyncCount,
				ConvertToPaletteModel(dto.palette,paintersMap)
				);
		}

		/// <summary>
		/// The palette is an array of rows of packs, and the result keeps that two-level shape,
		/// with one pack model per pack DTO.
		/// </summary>
		private ColoringPaletteModel ConvertToPaletteModel(ColoringPainterPackDto[][] dtos, ColoringPaintersMapModel paintersMap)
		{
			ColoringPainterModelBase[] GetPainters(ColoringPainterPackDto packDto)
			{
				// A pack's painters are grouped by painter type. Each group's ids are resolved
				// through the map and flattened into one array.
				return packDto.painters.SelectMany(ps => ps.Value.Select(pd => paintersMap.GetPainter(ps.Key, pd))).ToArray();
			}

			ColoringPainterPackModelBase GetPack(ColoringPainterPackDto packDto)
			{
				// A pack becomes always-available only when it is available and has no feature.
				// Every other pack becomes a time-limited pack, whose duration must be present
				// because Value is read.
				if (packDto.isAvailable && packDto.feature == null)
				{
					return new ColoringPainterAlwaysAvailablePackModel(
						packDto.id,
						packDto.name,
						packDto.columnsCount,
						GetPainters(packDto)
						);
				}
				// The duration is in seconds; for example, 3600 becomes a one-hour TimeSpan.
				// availableUntil may be absent and then stays null.
				return new ColoringPainterAvailableUntilDatePackModel(
					packDto.id,
					packDto.name,
					packDto.columnsCount,
					GetPainters(packDto),
					packDto.key,
					packDto.availableUntil?.ToDateTime(),
					TimeSpan.FromSeconds(packDto.duration.Value),
					_featureFactory.Create(packDto.feature)
					);
			}

			ColoringPainterPackModelBase[] GetPacks(ColoringPainterPackDto[] ps)
			{
				return ps.SelectArray(GetPack);
			}

			return new ColoringPaletteModel(
				dtos.SelectArray(GetPacks)
				);
		}

		private static ColoringPaintersMapModel ConvertToPaintersMapModel(ColoringPaintersMapDto dto)
		{
			// Colors and patterns are keyed by painter id. A color keeps only its number, wrapped
			// in Color, and a pattern keeps its pack key and painter key.
			return new ColoringPaintersMapModel(
				dto.colors.ToDictionary(
					c => c.Key,
					c => new ColoringPainterColorModel(
						c.Key,
						new Color(c.Value.colorNumber)
					)),
				dto.patterns.ToDictionary(
					c => c.Key,
					c => new ColoringPainterPatternModel(
						c.Key,
						c.Value.packKey,
						c.Value.painterKey
					))
			);
		}

		private static RewardModel[] CreateRewardViewModels(RewardDto[] rewardDtos)
		{
			return rewardDtos.SelectArray(r =>
			{
				var model = RewardDataConverter.ToModel(r);
				// Id is reset to 0 on every converted view, so view models carry no reward id.
				// Where ids are needed, they are passed separately, as in the submit model.
				model.Id = 0;
				return model;
			});
		}
	}
}
