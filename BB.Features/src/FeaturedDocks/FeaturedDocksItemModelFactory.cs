/*
 * Turns featured-dock item DTOs into Item models for the dock. The public Create converts the
 * DTO's type, card size and flag fields into enums, and the private Create dispatches on the item
 * type to a per-feature method; any type without its own branch goes to the city items factory.
 * Most per-feature methods read cached badge data from the badge-data repository, turn the DTO
 * timer into an end time, pick a facelift or regular icon path from the facelift setting, and
 * assemble the item through a special-events builder taken from the injected delegate. When the
 * result is completed, the private Create stamps the shared identity and ordering fields onto the
 * item.
 */
using System;
using System.Collections.Generic;
using Core;
using BB.Features.Albums.Common;
using BB.Features.Blast.Common.Factories;
using BB.Features.City.FeaturedDock;
using BB.Features.Coloring.Common.Resources;
using BB.Features.Craft.Common.Communication.Dto;
using BB.Features.Craft.Common.Models;
using BB.Features.Craft.Common.Resources;
using BB.Features.Dice.Common;
using BB.Features.FeaturedDocks.Converters;
using BB.Features.FeaturedDocks.Dtos;
using BB.Features.FeaturedDocks.Models;
using BB.Features.HiddenObjects.Common.Resources;
using BB.Features.MetaChallenge.Common;
using BB.Features.PickCrab.Common.Communication.Dto;
using BB.Features.PickCrab.Common.Models;
using BB.Features.PickCrab.Common.Resources;
using BB.Features.PickPack;
using BB.Features.PlayerTournament.Settings;
using BB.Features.PlayerTournament.Common.ResourcePathResolver;
using BB.Features.Chef.External.FeaturedDocks;
using BB.Features.Pvp;
using BB.Features.ScratchCards.Infrastructure;
using BB.Features.SpecialEvents.Common;
using BB.MonosyneExt;
using BB.Features.Facelift;

namespace BB.Features.FeaturedDocks
{
    internal class FeaturedDocksItemModelFactory : IFeaturedDocksItemModelFactory
    {
        private readonly IAlbumResourcesPathResolver _albumResourcesPathResolver;
        private readonly IMetaChallengeResourcesPathResolver _metaChallengeResourcesPathResolver;
        private readonly IAlbumFacade _albumFacade;
        /// <summary>
        /// Source of cached per-event badge state such as counters, progress, badge types and
        /// additional item types; it is looked up by item type plus either an int or a string event
        /// key.
        /// </summary>
        private readonly IFeaturedDocksBadgeDataRepository _featuredDocksBadgeDataRepository;
        private readonly IScratchCardsPathsResolver _scratchCardsPathsResolver;
        private readonly IBlastPathResolver _blastPathResolver;
        private readonly IDicePathResolver _dicePathResolver;
        private readonly IColoringPathResolver _coloringPathResolver;
        private readonly IHiddenObjectsPathResolver _hiddenObjectsPathResolver;
        private readonly IPickPackPathResolver _pickPackPathResolver;
        private readonly IPlayerTournamentSettings _playerTournamentSettings;
        private readonly ITournamentResourcePathResolver _tournamentResourcePathResolver;
        private readonly ICraftPathResolver _craftPathResolver;
        private readonly IPickCrabPathResolver _pickCrabPathResolver;
        private readonly IPvpPathResolver _pvpPathResolver;
        /// <summary>
        /// Handles every item type that the dispatch switch does not list.
        /// </summary>
        private readonly ICityFeaturedDocksItemsFactory _cityFeaturedDocksItemsFactory;
        private readonly IChefFeaturedDocksItemsFactory _chefFeaturedDocksItemsFactory;
        /// <summary>
        /// IsFeatureActive is read on each item creation, so a change to it affects which icon path
        /// later items receive.
        /// </summary>
        private readonly IFaceliftSettings _faceliftSettings;
        /// <summary>
        /// Invoked once per special-event item, so each item is assembled by whatever builder the
        /// delegate returns at that moment rather than by a builder kept in a field.
        /// </summary>
        private readonly Func<ISpecialEventsFeaturedDocksItemBuilder> _specialEventsItemBuilderFunc;

        public FeaturedDocksItemModelFactory(
            IAlbumResourcesPathResolver albumResourcesPathResolver,
            IAlbumFacade albumFacade,
            IMetaChallengeResourcesPathResolver metaChallengeResourcesPathResolver,
            IFeaturedDocksBadgeDataRepository featuredDocksBadgeDataRepository,
            IScratchCardsPathsResolver scratchCardsPathsResolver,
            IBlastPathResolver blastPathResolver,
            IDicePathResolver dicePathResolver,
            IColoringPathResolver coloringPathResolver,
            IHiddenObjectsPathResolver hiddenObjectsPathResolver,
            IPickPackPathResolver pickPackPathResolver,
            IPlayerTournamentSettings playerTournamentSettings,
            ITournamentResourcePathResolver tournamentResourcePathResolver,
            ICraftPathResolver craftPathResolver,
            IPickCrabPathResolver pickCrabPathResolver,
            IPvpPathResolver pvpPathResolver,
            ICityFeaturedDocksItemsFactory cityFeaturedDocksItemsFactory,
            IChefFeaturedDocksItemsFactory chefFeaturedDocksItemsFactory,
            IFaceliftSettings faceliftSettings,
            Func<ISpecialEventsFeaturedDocksItemBuilder> specialEventsItemBuilderFunc)
        {
            _albumResourcesPathResolver = albumResourcesPathResolver;
            _albumFacade = albumFacade;
            _metaChallengeResourcesPathResolver = metaChallengeResourcesPathResolver;
            _featuredDocksBadgeDataRepository = featuredDocksBadgeDataRepository;
            _scratchCardsPathsResolver = scratchCardsPathsResolver;
            _blastPathResolver = blastPathResolver;
            _dicePathResolver = dicePathResolver;
            _coloringPathResolver = coloringPathResolver;
            _pickPackPathResolver = pickPackPathResolver;
            _tournamentResourcePathResolver = tournamentResourcePathResolver;
            _hiddenObjectsPathResolver = hiddenObjectsPathResolver;
            _playerTournamentSettings = playerTournamentSettings;
            _craftPathResolver = craftPathResolver;
            _pickCrabPathResolver = pickCrabPathResolver;
            _pvpPathResolver = pvpPathResolver;
            _cityFeaturedDocksItemsFactory = cityFeaturedDocksItemsFactory;
            _chefFeaturedDocksItemsFactory = chefFeaturedDocksItemsFactory;
            _faceliftSettings = faceliftSettings;
            _specialEventsItemBuilderFunc = specialEventsItemBuilderFunc;
        }

        /// <summary>
        /// Converts the raw type, card size and flag fields with the converter and CardInfo
        /// helpers, then forwards them with the DTO's data, sort indices, sub type and string id to
        /// the private overload. The isDock flag is only consumed by the city branch.
        /// </summary>
        public OperationResult<Item> Create(ItemDto itemDto, bool isDock)
        {
            ItemType type = itemDto.type.ToItemType();
            return Create(id: itemDto.id,
                          type: type,
                          size: CardInfo.ToSize(itemDto.data.card_size),
                          badge: CardInfo.ToBadgeType(itemDto.data.flag_type),
                          dataDto: itemDto.data,
                          isDock: isDock,
                          sortIndex: itemDto.sort_index,
                          collapsedSortIndex: itemDto.collapsed_sort_index,
                          subTypeId: itemDto.sub_type,
                          stringId: itemDto.string_id);
        }

        /// <summary>
        /// The defaults allow a call with only id, type, size and badge. A null dataDto is
        /// tolerated because every branch reads it through ?. and then receives null arguments,
        /// which the Craft and PickCrab creators turn into an empty result.
        /// </summary>
        private OperationResult<Item> Create(int id, 
                                             ItemType type,
                                             CardInfo.Size size,
                                             CardInfo.BadgeType badge,
                                             DataDto dataDto = null,
                                             bool isDock = false,
                                             int sortIndex = default,
                                             int collapsedSortIndex = default,
                                             int subTypeId = -1,
                                             string stringId = null)
        {
            // Each branch receives only the DTO fields its feature uses. Badge and isDock reach
            // only the default city branch, so any unlisted type, for example ItemType.Market, is
            // built as a city item.
            var result = type switch
            {
                ItemType.Chef => CreateChef(id, dataDto?.timer),
                ItemType.Album => CreateAlbum(id),
                ItemType.MetaChallenge => CreateMetaChallenge(id, subTypeId, dataDto?.timer),
                ItemType.PlayerTournament => CreatePlayerTournament(id, stringId, dataDto?.timer, dataDto?.theme_id),
                ItemType.ScratchCards => CreateScratchCards(id, subTypeId, dataDto?.timer, dataDto?.theme_id),
                ItemType.Blast => CreateBlast(id, subTypeId, dataDto?.timer, dataDto?.theme_id),
                ItemType.Dice => CreateDice(id, subTypeId, dataDto?.timer, dataDto?.theme_name),
                ItemType.Coloring => CreateColoring(id, subTypeId, dataDto?.timer, dataDto?.theme_id),
                ItemType.Craft => CreateCraft(eventId: id, subTypeId: subTypeId, craftDto: dataDto?.craft),
                ItemType.HiddenObjects => CreateHiddenObjects(id, subTypeId, dataDto?.timer, dataDto?.theme_id),
                ItemType.PickPack => CreatePickPack(id, subTypeId, dataDto?.timer, dataDto?.theme_name),
                ItemType.PickCrab => CreatePickCrab(id, subTypeId, dataDto?.pickCrab),
                ItemType.Pvp => CreatePvp(id, dataDto?.timer, dataDto?.theme_name),
                _ => CreateCity(cityId: id, badgeType: badge, size: size, isDock: isDock)
            };

            // Identity and ordering fields are written here instead of in each creator,
            // overwriting any values the builder or the city factory set. Only a completed result
            // is touched, so a creator's empty result passes through unchanged.
            if (result.IsCompleted)
            {
                Item item = result.Result;
                item.StringId = stringId;
                item.Id = id;
                item.Type = type;
                item.Size = size;
                item.SortIndex = sortIndex;
                item.CollapsedSortIndex = collapsedSortIndex;
            }

            return result;
        }

        /// <summary>
        /// Craft items show a data badge that combines craft and market symbol counts, with the
        /// cache queried by the same event id under both ItemType.Craft and ItemType.Market.
        /// </summary>
        private OperationResult<Item> CreateCraft(int eventId, int subTypeId, CraftDto craftDto)
        {
            // Without the craft payload there is no theme or expiration time to build from, so an
            // empty result with no item is returned.
            if (craftDto == null)
            {
                return new OperationResult<Item>();
            }

            FeaturedDocksDataModel craftDataModel = GetDataModel(ItemType.Craft, eventId);
            FeaturedDocksDataModel marketDataModel = GetDataModel(ItemType.Market, eventId);
            DateTime endTime = GetEndTime(craftDto.gameData.expirationTime);
            
            // The badge model exists only when at least one cached counter is present; a missing
            // counter falls back to the matching inventory balance from the DTO. Example: craft
            // counter 3, market counter null and marketSymbolsBalance 7 give counts 3 and 7; both
            // counters null give a null model.
            CraftBadgeDataModel dataModel = craftDataModel.Counter.HasValue || marketDataModel.Counter.HasValue
                ? new CraftBadgeDataModel(eventId, craftDto.gameData.themeName, endTime, 
                    craftDataModel.Counter ?? craftDto.inventory.eventSymbolsBalance,
                    marketDataModel.Counter ?? craftDto.inventory.marketSymbolsBalance)
                : null;

            // The theme name from the game data selects the icon in both the facelift and the
            // regular variant.
            string iconPath = _faceliftSettings.IsFeatureActive ? 
                _craftPathResolver.GetFeaturedDockIconFaceliftPath(craftDto.gameData.themeName) : 
                _craftPathResolver.GetFeaturedDockIconPath(craftDto.gameData.themeName);
            
            // The same end time feeds both the timer badge and Build, so the badge and the item
            // share one expiry.
            var item = _specialEventsItemBuilderFunc()
                .WithTimerBadge(endTime)
                .WithDataBadge(dataModel)
                .Build(endTime, iconPath, subTypeId);

            return new OperationResult<Item>(item);
        }

        /// <summary>
        /// Chef items are built entirely by the chef factory from the cached badge data and the raw
        /// timer, so no end-time conversion or icon choice happens here.
        /// </summary>
        private OperationResult<Item> CreateChef(int chefId, long? timer)
        {
            var dataModel = _featuredDocksBadgeDataRepository.Get(ItemType.Chef, chefId);
            var item = _chefFeaturedDocksItemsFactory.Create(chefId, dataModel, timer);
            return new OperationResult<Item>(item);
        }

        /// <summary>
        /// Album items bypass the special-events builder: badges are collected into a list and
        /// passed straight to the Item constructor.
        /// </summary>
        private OperationResult<Item> CreateAlbum(int albumId)
        {
            List<Badge> badges = new List<Badge>();
            // A view-only album gets an Expired badge. This check and the expiry-time check below
            // are independent, so both badges can be added to one item.
            if (_albumFacade.GetStatus(albumId) == Albums.Common.Status.AlbumStatus.ViewOnly)
            {
                badges.Add(new Badge(CardInfo.BadgeType.Expired));
            }

            // When the facade reports a time at which the album becomes view-only, an ExpiredIn
            // time badge carries that moment.
            if (_albumFacade.TryGetViewOnlyInTime(albumId, out DateTime dateTime))
            {
                badges.Add(new TimeBadge(CardInfo.BadgeType.ExpiredIn, dateTime));
            }
            
            int? counter = _featuredDocksBadgeDataRepository.Get(ItemType.Album, albumId).Counter;
            // Lifted comparison on int?: a null counter compares as false, so null and zero add no
            // badge, while a counter of 4 adds a NewCounter badge showing 4.
            if (counter > 0)
            {
                badges.Add(new AmountBadge(CardInfo.BadgeType.NewCounter, counter.Value));
            }
            
            // The icon path depends only on the album id, and IsVisible is set to true for every
            // album item.
            return new OperationResult<Item>(new Item(badges) {
                ResourcePath = _albumResourcesPathResolver.GetFeaturedDockIconPath(albumId),
                IsVisible = true
            });
        }

        /// <summary>
        /// Meta-challenge icons are resolved by event id rather than by a theme, and the counter
        /// badge receives the cached counter as it is, null included.
        /// </summary>
        private OperationResult<Item> CreateMetaChallenge(int eventId, int subTypeId, long? timer)
        {
            var dataModel = GetDataModel(ItemType.MetaChallenge, eventId);
            DateTime endTime = GetEndTime(timer);
            string iconPath = _faceliftSettings.IsFeatureActive ? _metaChallengeResourcesPathResolver.GetFeaturedDockIconFaceliftPath(eventId) : _metaChallengeResourcesPathResolver.GetFeaturedDockIconPath(eventId);
            
            var item = _specialEventsItemBuilderFunc()
                .WithTimerBadge(endTime)
                .WithCounterBadge(dataModel.Counter)
                .Build(endTime, iconPath, subTypeId);

            return new OperationResult<Item>(item);
        }

        /// <summary>
        /// The icon is keyed by theme id, with a missing theme becoming 0. The available-item badge
        /// gets the cached additional item type and the same end time as the timer badge.
        /// </summary>
        private OperationResult<Item> CreateScratchCards(int eventId, int subTypeId, long? timer, int? themeId)
        {
            var dataModel = GetDataModel(ItemType.ScratchCards, eventId);
            DateTime endTime = GetEndTime(timer);
            string iconPath = _faceliftSettings.IsFeatureActive ? _scratchCardsPathsResolver.GetFeaturedDockIconFaceliftPath(themeId ?? default) : _scratchCardsPathsResolver.GetFeaturedDockIconPath(themeId ?? default);
            
            var item = _specialEventsItemBuilderFunc()
                .WithTimerBadge(endTime)
                .WithAvailableItemBadge(dataModel.AdditionalItemType, endTime)
                .Build(endTime, iconPath, subTypeId);

            return new OperationResult<Item>(item);
        }
        
        /// <summary>
        /// The theme name goes to the resolver unchanged, even when null. The timer, counter and
        /// available-item badges are added in that order.
        /// </summary>
        private OperationResult<Item> CreatePickPack(int eventId, int subTypeId, long? timer, string themeName)
        {
            var dataModel = GetDataModel(ItemType.PickPack, eventId);
            DateTime endTime = GetEndTime(timer);
            string iconPath = _faceliftSettings.IsFeatureActive ? _pickPackPathResolver.ResolveFeaturedDockIconFaceliftPath(themeName) : _pickPackPathResolver.ResolveFeaturedDockIconPath(themeName);
            
            var item = _specialEventsItemBuilderFunc()
                .WithTimerBadge(endTime)
                .WithCounterBadge(dataModel.Counter)
                .WithAvailableItemBadge(dataModel.AdditionalItemType, endTime)
                .Build(endTime, iconPath, subTypeId);

            return new OperationResult<Item>(item);
        }

        /// <summary>
        /// PickCrab reads its theme and expiration from its nested payload rather than from the
        /// generic timer and theme fields of the data DTO.
        /// </summary>
        private OperationResult<Item> CreatePickCrab(int eventId, int subTypeId, PickCrabFeaturedDocksDataDto pickCrabDto)
        {
            // A missing payload leaves no theme or expiration, so an empty result with no item is
            // returned.
            if (pickCrabDto == null)
            {
                return new OperationResult<Item>();
            }
            
            FeaturedDocksDataModel dataModel = GetDataModel(ItemType.PickCrab, eventId);
            DateTime endTime = GetEndTime(pickCrabDto.gameData.expirationTime);
            string themeName = pickCrabDto.gameData.themeName;
            
            // Unlike craft there is no fallback value: without a cached counter the badge model is
            // null.
            PickCrabBadgeDataModel badgeDataModel = dataModel.Counter != null
                ? new PickCrabBadgeDataModel(eventId, themeName, endTime, dataModel.Counter.Value)
                : null;

            string iconPath = _faceliftSettings.IsFeatureActive ? _pickCrabPathResolver.GetFeaturedDockIconFaceliftPath(themeName) : _pickCrabPathResolver.GetFeaturedDockIconPath(themeName);
            
            var item = _specialEventsItemBuilderFunc()
                .WithTimerBadge(endTime)
                .WithDataBadge(badgeDataModel)
                .Build(endTime, iconPath, subTypeId);

            return new OperationResult<Item>(item);
        }

        /// <summary>
        /// Pvp is not given a sub type by the dispatch, so Build is called with 0.
        /// </summary>
        private OperationResult<Item> CreatePvp(int eventId, long? timer, string themeName)
        {
            var dataModel = GetDataModel(ItemType.Pvp, eventId);
            DateTime endTime = GetEndTime(timer);
            // The theme name selects the icon in both variants, unchanged even when null.
            string iconPath = _faceliftSettings.IsFeatureActive ? _pvpPathResolver.ResolveFeaturedDockIconFaceliftPath(themeName) : _pvpPathResolver.ResolveFeaturedDockIconPath(themeName);
            
            var item = _specialEventsItemBuilderFunc()
                .WithTimerBadge(endTime)
                .WithCounterBadge(dataModel.Counter)
                .WithAvailableItemBadge(dataModel.AdditionalItemType, endTime)
                .Build(endTime, iconPath, 0);

            return new OperationResult<Item>(item);
        }

        /// <summary>
        /// With contests enabled the cache is queried by the string id, otherwise by the numeric id
        /// converted to text; for example, id 42 with contests off looks up "42". Build receives 0
        /// as the sub type.
        /// </summary>
        private OperationResult<Item> CreatePlayerTournament(int tournamentId, string stringTournamentId, long? timer, int? themeId = null)
        {
            string id = _playerTournamentSettings.IsContestsEnabled ? stringTournamentId : tournamentId.ToString();
            var dataModel = GetDataModel(ItemType.PlayerTournament, id);
            DateTime endTime = GetEndTime(timer);
            // A missing theme id becomes 0 before the icon path is resolved.
            string iconPath = _faceliftSettings.IsFeatureActive ? _tournamentResourcePathResolver.ResolveFeaturedDockIconFaceliftPath(themeId ?? default) : _tournamentResourcePathResolver.ResolveFeaturedDockIconPath(themeId ?? default);

            // The status badge comes from the cached BadgeType rather than from a counter.
            var item = _specialEventsItemBuilderFunc()
                .WithTimerBadge(endTime)
                .WithBadge(dataModel.BadgeType)
                .Build(endTime, iconPath, 0);

            return new OperationResult<Item>(item);
        }

        /// <summary>
        /// Blast's resolver takes the theme as text, so a missing theme id becomes "0". The
        /// progress-bar badge combines the cached progress value with the cached badge state.
        /// </summary>
        private OperationResult<Item> CreateBlast(int eventId, int subTypeId, long? timer, int? themeId)
        {
            var dataModel = GetDataModel(ItemType.Blast, eventId);
            DateTime endTime = GetEndTime(timer);
            string viewPath = _faceliftSettings.IsFeatureActive ?
                _blastPathResolver.ResolveFeaturedDockIconFaceliftViewPath((themeId ?? 0).ToString()) :
                _blastPathResolver.ResolveFeaturedDockIconViewPath((themeId ?? 0).ToString());
            
            var item = _specialEventsItemBuilderFunc()
                .WithTimerBadge(endTime)
                .WithCounterBadge(dataModel.Counter)
                .WithProgressBarBadge(dataModel.ProgressBar, dataModel.BadgeState)
                .Build(endTime, viewPath, subTypeId);

            return new OperationResult<Item>(item);
        }
        
        /// <summary>
        /// Dice adds a current-mission badge from the cached data after the counter badge, and its
        /// icon is keyed by the theme name, passed even when null.
        /// </summary>
        private OperationResult<Item> CreateDice(int eventId, int subTypeId, long? timer, string themeName)
        {
            var dataModel = GetDataModel(ItemType.Dice, eventId);
            DateTime endTime = GetEndTime(timer);
            string viewPath = _faceliftSettings.IsFeatureActive ?
                _dicePathResolver.ResolveFeaturedDockIconFaceliftViewPath(themeName) :
                _dicePathResolver.ResolveFeaturedDockIconViewPath(themeName);
            
            var item = _specialEventsItemBuilderFunc()
                .WithTimerBadge(endTime)
                .WithCounterBadge(dataModel.Counter)
                .WithCurrentMissionBadge(dataModel.CurrentMission)
                .Build(endTime, viewPath, subTypeId);

            return new OperationResult<Item>(item);
        }

        /// <summary>
        /// Coloring shows a counter and a progress-bar badge, with the icon resolved by a theme id
        /// that defaults to 0.
        /// </summary>
        private OperationResult<Item> CreateColoring(int eventId, int subTypeId, long? timer, int? themeId)
        {
            var dataModel = GetDataModel(ItemType.Coloring, eventId);
            DateTime endTime = GetEndTime(timer);
            int themeIdInt = themeId ?? default;
            string viewPath = _faceliftSettings.IsFeatureActive ?
                _coloringPathResolver.ResolveFeaturedDockIconFaceliftViewPath(themeIdInt) :  
                _coloringPathResolver.ResolveFeaturedDockIconViewPath(themeIdInt); 
            
            var item = _specialEventsItemBuilderFunc()
                .WithTimerBadge(endTime)
                .WithCounterBadge(dataModel.Counter)
                .WithProgressBarBadge(dataModel.ProgressBar, dataModel.BadgeState)
                .Build(endTime, viewPath, subTypeId);

            // ThemeId is set after Build because the builder only receives the end time, path and
            // sub type; a null theme id is stored as 0, the same value used for the path.
            item.ThemeId = themeIdInt;
            return new OperationResult<Item>(item);
        }

        /// <summary>
        /// Hidden-objects items add a level-available badge from the cached flag after the counter
        /// badge.
        /// </summary>
        private OperationResult<Item> CreateHiddenObjects(int eventId, int subTypeId, long? timer, int? themeId)
        {
            var dataModel = GetDataModel(ItemType.HiddenObjects, eventId);
            DateTime endTime = GetEndTime(timer);
            int themeIdInt = themeId ?? default;
            string viewPath = _faceliftSettings.IsFeatureActive ?
                _hiddenObjectsPathResolver.ResolveFeaturedDockIconFaceliftViewPath(themeIdInt) :
                _hiddenObjectsPathResolver.ResolveFeaturedDockIconViewPath(themeIdInt); 
            
            var item = _specialEventsItemBuilderFunc()
                .WithTimerBadge(endTime)
                .WithCounterBadge(dataModel.Counter)
                .WithLevelAvailableBadge(dataModel.IsLevelAvailable)
                .Build(endTime, viewPath, subTypeId);

            // As in Coloring, the theme id that chose the icon is copied onto the built item, with
            // null stored as 0.
            item.ThemeId = themeIdInt;
            return new OperationResult<Item>(item);
        }
        
        /// <summary>
        /// Badge type and size from the DTO reach the city factory only through this method.
        /// </summary>
        private OperationResult<Item> CreateCity(int cityId, CardInfo.BadgeType badgeType, 
            CardInfo.Size size, bool isDock)
        {
            Item item = _cityFeaturedDocksItemsFactory.Create(cityId, badgeType, size, isDock);
            // A null from the city factory becomes an empty result rather than a result that wraps
            // null.
            return item != null
                ? new OperationResult<Item>(item)
                : new OperationResult<Item>();
        }

        /// <summary>
        /// String-keyed lookup, used when the tournament id is chosen from the string id or a
        /// converted number.
        /// </summary>
        private FeaturedDocksDataModel GetDataModel(ItemType itemType, string eventId)
        {
            return _featuredDocksBadgeDataRepository.Get(itemType, eventId);
        }

        /// <summary>
        /// Int-keyed lookup used by every other special-event creator.
        /// </summary>
        private FeaturedDocksDataModel GetDataModel(ItemType itemType, int eventId)
        {
            return _featuredDocksBadgeDataRepository.Get(itemType, eventId);
        }

        /// <summary>
        /// A null timer maps to Time.UndefinedTime, so items without a timer still pass an end time
        /// value to their badges and to Build.
        /// </summary>
        private static DateTime GetEndTime(long? timer)
        {
            return timer?.ToDateTime() ?? Time.UndefinedTime;
        }
    }
}
