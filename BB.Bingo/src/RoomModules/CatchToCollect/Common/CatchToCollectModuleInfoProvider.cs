/*
 * Collects the CatchToCollect module's settings from the city module DTO and exposes the resulting
 * model. IsActive is true only once a model has been built. The path resolver and the skin lookup
 * read the model through this provider.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Bingo.RoomModules.CatchToCollect.Common.Models;

namespace BB.Bingo.RoomModules.CatchToCollect.Common {
    internal class CatchToCollectModuleInfoProvider :
        ICatchToCollectModuleInfoProvider, IModuleInfoProvider, ISkinInfoProvider, IModuleCollector {
        public CatchToCollectModel Model { get; private set; }
        /// <summary>
        /// Active means a model was built by Collect.
        /// </summary>
        public bool IsActive => Model != null;

        /// <summary>
        /// Valid only while IsActive is true, because Model is null until a successful Collect.
        /// </summary>
        public string SkinName => Model.ModName;

        public string Id => "catch_bird";
        public ModuleType Type => ModuleType.PlugIn;
        /// <summary>
        /// A model is built only when the "catch_bird" entry exists and its dauber, gfx and sfx
        /// strings are all non-blank. The sfx string is checked but not stored. If a later call
        /// fails these checks, the earlier model is kept. The returned result reports whether a
        /// model is currently held.
        /// </summary>
        public CollectResult Collect(CityModuleDto modulesDto) {
            var catchToCollectDto = modulesDto.catch_bird;
            if (catchToCollectDto != null &&
                !string.IsNullOrWhiteSpace(catchToCollectDto.dauber) &&
                !string.IsNullOrWhiteSpace(catchToCollectDto.gfx) &&
                !string.IsNullOrWhiteSpace(catchToCollectDto.sfx)) {
                Model = catchToCollectDto.ToModel();
            }

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
