/*
 * Holds fixed tables that pair each pick game kind with a controller type, a view interface and a
 * model converter: scatter games by ScatterGameType plus a number, a single bonus wheel entry, and
 * mini games by one or more numbers. Each public list is built on first read and cached in an
 * array, so its converters are created once per repository. The scatter list is also checked on
 * first read: a type may have at most one entry whose CityId is -1, or
 * PickGameRegistrationException is thrown. The bonus wheel and mini game lists are cached without
 * any check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Slots.Common.Networking.Dto.Machine;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.MiniGame.AgentBacon.Controllers;
using BB.Slots.Features.PickGames.MiniGame.AgentBacon.Views;
using BB.Slots.Features.PickGames.MiniGame.CatchinLeprechauns.PickAPot.Controllers;
using BB.Slots.Features.PickGames.MiniGame.CatchinLeprechauns.PickAPot.Models.Converters;
using BB.Slots.Features.PickGames.MiniGame.CatchinLeprechauns.PickAPot.Views;
using BB.Slots.Features.PickGames.MiniGame.CollectionGame.Controllers;
using BB.Slots.Features.PickGames.MiniGame.CollectionGame.Models.Converters;
using BB.Slots.Features.PickGames.MiniGame.CollectionGame.Views;
using BB.Slots.Features.PickGames.MiniGame.Common.Composition;
using BB.Slots.Features.PickGames.MiniGame.Common.Models.Converters;
using BB.Slots.Features.PickGames.MiniGame.LuckyLady.Controllers;
using BB.Slots.Features.PickGames.MiniGame.LuckyLady.Models.Converters;
using BB.Slots.Features.PickGames.MiniGame.LuckyLady.Views;
using BB.Slots.Features.PickGames.MiniGame.MultiplierGame.Controllers;
using BB.Slots.Features.PickGames.MiniGame.MultiplierGame.Views;
using BB.Slots.Features.PickGames.MiniGame.Oz.Controllers;
using BB.Slots.Features.PickGames.MiniGame.Oz.Views;
using BB.Slots.Features.PickGames.MiniGame.PuppyLoveCollectionGame.Controllers;
using BB.Slots.Features.PickGames.ScatterGame.ZalnoRiaCove.Controllers;
using BB.Slots.Features.PickGames.ScatterGame.ZalnoRiaCove.Models.Converters;
using BB.Slots.Features.PickGames.ScatterGame.ZalnoRiaCove.Views;
using BB.Slots.Features.PickGames.ScatterGame.Common.Composition;
using BB.Slots.Features.PickGames.ScatterGame.Common.Models.Converters;
using BB.Slots.Features.PickGames.ScatterGame.Common.Views;
using BB.Slots.Features.PickGames.ScatterGame.HogWild.Controllers;
using BB.Slots.Features.PickGames.ScatterGame.HogWild.Models.Converters;
using BB.Slots.Features.PickGames.ScatterGame.HogWild.Views;
using BB.Slots.Features.PickGames.ScatterGame.Memory.Controllers;
using BB.Slots.Features.PickGames.ScatterGame.Memory.Models.Converters;
using BB.Slots.Features.PickGames.ScatterGame.Memory.Views;
using BB.Slots.Features.PickGames.ScatterGame.PenguinCocktail.Controllers;
using BB.Slots.Features.PickGames.ScatterGame.PenguinCocktail.Models.Converters;
using BB.Slots.Features.PickGames.ScatterGame.PenguinCocktail.Views;
using BB.Slots.Features.PickGames.ScatterGame.PenguinParty.Models.Converters;
using BB.Slots.Features.PickGames.ScatterGame.Progressive.Controllers;
using BB.Slots.Features.PickGames.ScatterGame.Progressive.Views;
using BB.Slots.Features.PickGames.ScatterGame.Shogun.Controllers;
using BB.Slots.Features.PickGames.ScatterGame.Shogun.Models.Converters;
using BB.Slots.Features.PickGames.ScatterGame.Shogun.Views;
using BB.Slots.Features.PickGames.ScatterGame.Whodunit.Controllers;
using BB.Slots.Features.PickGames.ScatterGame.Whodunit.Views;
using BB.Slots.Features.PickGames.WheelBonus.Common.Composition;
using BB.Slots.Features.PickGames.WheelBonus.Common.Controllers;
using BB.Slots.Features.PickGames.WheelBonus.Common.Models.Converters;
using BB.Slots.Features.PickGames.WheelBonus.Common.Views;
using Ioc;

namespace BB.Slots.Features.PickGames.Common.Info {
    internal class PickGamesRepository : IPickGamesRepository
    {
        /// <summary>
        /// Null until the matching property is first read; the ?? assignment fills it once, and
        /// later reads return the same array.
        /// </summary>
        private ScatterGameRegistrationInfo[] _scatterRegistrations;
        private BonusWheelRegistrationInfo[] _bonusWheelRegistrations;
        private MiniGameRegistrationInfo[] _miniGameRegistrations;

        /// <summary>
        /// If the check throws, the field stays null, so every later read rebuilds the list and
        /// throws again.
        /// </summary>
        public IReadOnlyList<ScatterGameRegistrationInfo> ScatterRegistrations =>
            _scatterRegistrations ?? (_scatterRegistrations = GetAndCheckScatterRegistrations());

        public IReadOnlyList<BonusWheelRegistrationInfo> BonusWheelRegistrations =>
            _bonusWheelRegistrations ?? (_bonusWheelRegistrations = GetBonusWheelRegistrations().ToArray());

        public IReadOnlyList<MiniGameRegistrationInfo> MiniGameRegistrations =>
            _miniGameRegistrations ?? (_miniGameRegistrations = GetMiniGameRegistrations().ToArray());

        /// <summary>
        /// Entries are produced lazily, so each enumeration builds fresh converters, and the
        /// caching properties make this happen once. One converter class can serve several types,
        /// such as ScatterToPickGameModelConverter for MegaPick, PickSixteen and Progressive, and a
        /// type such as MegaPick can appear in many entries, each with its own trailing number.
        /// </summary>
        private static IEnumerable<ScatterGameRegistrationInfo> GetScatterRegistrations() {
            yield return ScatterGameRegistrationInfo.Create<MemoryScatterController, IMemoryScatterView>( ScatterGameType.MegaPick, new MemoryScatterModelConverter(), 896);
            yield return ScatterGameRegistrationInfo.Create<MemoryScatterController, IMemoryScatterView>( ScatterGameType.MegaPick, new MemoryScatterModelConverter(), 898);
            yield return ScatterGameRegistrationInfo.Create<MemoryScatterController, IMemoryScatterView>( ScatterGameType.MegaPick, new MemoryScatterModelConverter(), 902);
            yield return ScatterGameRegistrationInfo.Create<MemoryScatterController, IMemoryScatterView>( ScatterGameType.MegaPick, new MemoryScatterModelConverter(), 904);
            yield return ScatterGameRegistrationInfo.Create<MemoryScatterController, IMemoryScatterView>( ScatterGameType.MegaPick, new MemoryScatterModelConverter(), 906);
            yield return ScatterGameRegistrationInfo.Create<PickGameController<IScatterPickGameView>, IScatterPickGameView>( ScatterGameType.MegaPick, new ScatterToPickGameModelConverter(), -1);
            yield return ScatterGameRegistrationInfo.Create<ZalnoRiaCoveScatterController, IZalnoRiaCoveScatterView>( ScatterGameType.MegaPick, new ZalnoRiaCoveModelConverter(), 900);
            yield return ScatterGameRegistrationInfo.Create<PickGameController<IScatterPickGameView>, IScatterPickGameView>( ScatterGameType.PickSixteen, new ScatterToPickGameModelConverter(), -1);
            yield return ScatterGameRegistrationInfo.Create<ShogunScatterController, IShogunScatterView>( ScatterGameType.Shogun, new ShogunModelConverter(), -1);
            yield return ScatterGameRegistrationInfo.Create<HogWildScatterController, IHogWildScatterView>( ScatterGameType.NeedForSpeed, new HogWildModelConverter(), -1);
            yield return ScatterGameRegistrationInfo.Create<ProgressiveScatterController, IProgressiveScatterView>( ScatterGameType.Progressive, new ScatterToPickGameModelConverter(), -1);
            yield return ScatterGameRegistrationInfo.Create<PenguinCocktailScatterController, IPenguinCocktailScatterView>( ScatterGameType.PenguinBottles, new PenguinCocktailModelConverter(), -1);
            // PenguinParty uses the wheel bonus controller and view, paired with its own
            // converter.
            yield return ScatterGameRegistrationInfo.Create<WheelBonusGameController, IWheelBonusGameView>(ScatterGameType.PenguinParty, new PenguinPartyModelConverter(), -1);
            yield return ScatterGameRegistrationInfo.Create<WhodunitScatterController, IWhodunitScatterView>( ScatterGameType.WhoDunnIt, new ShogunModelConverter(), -1);
        }

        /// <summary>
        /// Holds a single entry, and nothing here keys it by game type.
        /// </summary>
        private static IEnumerable<BonusWheelRegistrationInfo> GetBonusWheelRegistrations() {
            yield return BonusWheelRegistrationInfo.Create<WheelBonusGameController, IWheelBonusGameView>(new BonusWheelToPickGameModelConverter(), -1);
        }

        /// <summary>
        /// Three entries share the number 952 but differ in controller, converter and trailing
        /// arguments. Unlike the scatter list, this list is never checked.
        /// </summary>
        private static IEnumerable<MiniGameRegistrationInfo> GetMiniGameRegistrations() {
            yield return MiniGameRegistrationInfo.Create<LuckyLadyScatterController, ILuckyLadyScatterView>(new LuckyLadyModelConverter(), 816);
            yield return MiniGameRegistrationInfo.Create<CollectionGameController, ICollectionGameView>(new CollectionGameModelConverter(), 952);
            yield return MiniGameRegistrationInfo.Create<CollectionGameController, ICollectionGameView>(new CollectionGameModelConverter(), 948);
            yield return MiniGameRegistrationInfo.Create<PickAPotGameController, IPickAPotGameView>(new PickAPotMiniGameModelConverter(), 952, 1, 2);
            yield return MiniGameRegistrationInfo.Create<MultiplierGameController, IMultiplierGameView>(new MiniToPickGameModelConverter(), 952, 3);
            // The Oz entry wraps the shared converter with WithActionConverter and passes an
            // EmptyMiniGameActionConverter.
            yield return MiniGameRegistrationInfo.Create<OzScatterController, IOzScatterView>(new MiniToPickGameModelConverter().WithActionConverter(new EmptyMiniGameActionConverter()), 862);
            // PuppyLove reuses the collection game's view interface and converter, with its own
            // controller.
            yield return MiniGameRegistrationInfo.Create<PuppyLoveCollectionGameController, ICollectionGameView>(new CollectionGameModelConverter(), 962);
            yield return MiniGameRegistrationInfo.Create<AgentBaconScatterController, IAgentBaconScatterView>(new MiniToPickGameModelConverter(), 970);
        }

        /// <summary>
        /// Turns the sequence into an array once, so every count below sees the same entries. For
        /// each distinct type, zero or one entry with CityId -1 is accepted and two or more throw;
        /// for example, two Shogun entries that both have CityId -1 would throw, while any number
        /// of entries with other CityIds pass.
        /// </summary>
        private static ScatterGameRegistrationInfo[] GetAndCheckScatterRegistrations() {
            var registrations = GetScatterRegistrations().ToArray();
            // The exception is raised for the first offending type found, and the remaining types
            // are not checked.
            foreach (ScatterGameType gameType in registrations.Select(r => r.Type).Distinct()) {
                if (registrations.Count(r => r.Type == gameType && r.CityId == -1) > 1) {
                    throw new PickGameRegistrationException("Can't have more than one default registration of the same type!");
                }
            }

            // ScatterRegistrations caches this array.
            return registrations;
        }
    }
}
