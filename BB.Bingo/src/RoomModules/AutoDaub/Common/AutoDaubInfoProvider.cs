/*
 * Collects auto-daub settings from city module data and reports whether the module is active and
 * whether turbo mode is on.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.AutoDaub.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.AutoDaub.Common
{
    internal class AutoDaubInfoProvider : IAutoDaubInfoProvider, IModuleCollector
    {
        private readonly IAutoDaubDataConverter _autoDaubDataConverter;

        public AutoDaubInfoProvider(IAutoDaubDataConverter autoDaubDataConverter) {
            _autoDaubDataConverter = autoDaubDataConverter;
        }

        public bool IsActive { get; private set; }
        public string Id => "auto_daub";
        public ModuleType Type => ModuleType.PlugIn;
        /// <summary>
        /// Turbo mode counts as active only when a model exists and its Enabled flag is
        /// true.
        /// </summary>
        public bool IsTurboModeActive => TurboModeModel != null && TurboModeModel.Enabled;

        public TurboModeModel TurboModeModel { get; private set; }

        public CollectResult Collect(CityModuleDto data) {

            // IsActive is only ever set to true here, so a later Collect without bingo cards keeps
            // the earlier value.
            if (data.game_options?.bingoCards != null) {
                IsActive = true;
            }

            // Without turbo data the previous model stays; if none was ever collected it remains
            // null, and turbo mode then reads as inactive.
            if (data.turbo_bingo != null) {
                TurboModeModel = _autoDaubDataConverter.ToTurboModeModel(data.turbo_bingo);
            }

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
