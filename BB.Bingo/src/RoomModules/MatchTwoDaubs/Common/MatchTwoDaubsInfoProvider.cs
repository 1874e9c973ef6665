/*
 * Holds the module's configuration and its per-round dauber tallies. Collect reads the clock_tower
 * entry of the city modules and builds InfoModel only when the entry and its three asset names are
 * all present. The daub strategy and controller then query IsActive and IsDaubersMatched, and the
 * controller increments and resets the two counters around each round.
 */
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.MatchTwoDaubs.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.MatchTwoDaubs.Common
{
    internal class MatchTwoDaubsInfoProvider : IMatchTwoDaubsInfoProvider, IModuleCollector
    {
        private int _dauberFirstCount;
        private int _dauberSecondCount;

        public MatchTwoDaubsInfoModel InfoModel { get; private set; }
        /// <summary>
        /// False while InfoModel is still null, which is the case until a Collect succeeds.
        /// </summary>
        public bool IsActive => InfoModel is { IsActive: true };
        /// <summary>
        /// Requires a prior successful Collect, because InfoModel is null until then.
        /// </summary>
        public string SkinName => InfoModel.ModName;

        public string Id => "clock_tower";
        public ModuleType Type => ModuleType.PlugIn;

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            var kickTheCanDto = modulesDto.clock_tower;
            // An incomplete or missing entry leaves any earlier InfoModel in place, so IsActive
            // keeps its previous value.
            if (kickTheCanDto is not null && !string.IsNullOrWhiteSpace(kickTheCanDto.dauber1)
                                          && !string.IsNullOrWhiteSpace(kickTheCanDto.dauber2)
                                          && !string.IsNullOrWhiteSpace(kickTheCanDto.gfx))
            {
                InfoModel = kickTheCanDto.ToModel();
            }

            return new CollectResult(Id, Type, IsActive);
        }

        public bool IsDaubersMatched(BingoModifiers collectedModifier)
        {
            // A kind is matched when its tally does not exceed the other's. With first=2 and
            // second=1, a first-kind mod is not matched (2 > 1) but a second-kind one is (1 <= 2).
            // Equal tallies match both kinds, and any other modifier never matches.
            return collectedModifier switch
            {
                BingoModifiers.MatchTwoDaubsFirst => _dauberFirstCount <= _dauberSecondCount,
                BingoModifiers.MatchTwoDaubsSecond => _dauberSecondCount <= _dauberFirstCount,
                _ => false
            };
        }

        public void IncreaseFirstDauberCount()
        {
            _dauberFirstCount++;
        }

        public void IncreaseSecondDauberCount()
        {
            _dauberSecondCount++;
        }

        public void ResetDauberCounters()
        {
            _dauberFirstCount = 0;
            _dauberSecondCount = 0;
        }
    }
}
