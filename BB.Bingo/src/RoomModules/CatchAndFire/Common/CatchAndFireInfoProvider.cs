/*
 * Takes the catch_and_fire section of a city module payload and turns it, through the injected
 * data converter, into the info, round and mini-game models that the rest of the feature reads.
 * Collect replaces all three models only when that section is present. When it is missing, the
 * models from an earlier call stay in place, and the result reports whatever IsActive says then.
 * IsActive and IsMiniGameActive are true only while the matching model is not null.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.CatchAndFire.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using PackageAttributes;

namespace BB.Bingo.RoomModules.CatchAndFire.Common
{
    /// <summary>
    /// An info provider that provides <see cref="CityModuleDto"/> for <see cref="ModuleType.PlugIn"/>
    /// </summary>
    /// <inheritdoc cref="ICatchAndFireInfoProvider"/>
    [ClientOnly]
    internal class CatchAndFireInfoProvider : ICatchAndFireInfoProvider, IModuleCollector
    {
        private readonly ICatchAndFireDataConverter _catchAndFireDataConverter;

        public CatchAndFireInfoProvider(ICatchAndFireDataConverter catchAndFireDataConverter)
        {
            _catchAndFireDataConverter = catchAndFireDataConverter;
        }

        public bool IsActive => InfoModel != null;

        /// <summary>
        /// Reads InfoModel with no null check, so check IsActive first.
        /// </summary>
        public string SkinName => InfoModel.SkinName;

        public bool IsMiniGameActive => MiniGameModel != null;

        public string Id => "catch_and_fire";

        public ModuleType Type => ModuleType.PlugIn;

        public CatchAndFireInfoModel InfoModel { get; private set; }

        public CatchAndFireRoundModel RoundModel { get; private set; }

        public CatchAndFireMiniGameModel MiniGameModel { get; private set; }

        public CatchAndFireConfig Config { get; set; }

        public CollectResult Collect(CityModuleDto data)
        {
            var catchAndFireDto = data.catch_and_fire;

            if (catchAndFireDto == null)
            {
                // The earlier models are kept, so IsActive can still be true here.
                return new CollectResult(Id, Type, IsActive);
            }

            InfoModel = _catchAndFireDataConverter.ToInfoModel(catchAndFireDto);
            RoundModel = _catchAndFireDataConverter.ToRoundModel(catchAndFireDto);
            MiniGameModel = _catchAndFireDataConverter.ToMiniGameModel(catchAndFireDto);

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
