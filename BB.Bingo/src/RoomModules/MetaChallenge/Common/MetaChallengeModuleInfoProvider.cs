/*
 * Reads the meta challenge section of the city modules response and stores the converted models
 * for other room components to read. Collect fills both models only when that section exists. It
 * always reports this module's id, its plug-in type and whether it is active.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.MetaChallenge.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.MetaChallenge.Common
{
    internal class MetaChallengeModuleInfoProvider : IMetaChallengeModuleInfoProvider, IModuleCollector
    {
        private readonly IMetaChallengeModuleDataConverter _dataConverter;

        public MetaChallengeModuleInfoProvider(IMetaChallengeModuleDataConverter dataConverter)
        {
            _dataConverter = dataConverter;
        }

        public MetaChallengeInfoModel InfoModel { get; private set; }
        public MetaChallengeRoundInfoModel RoundInfoModel { get; private set; }

        /// <summary>
        /// Active means an info model has been collected at some point. The path resolver and the
        /// top widget controller dereference InfoModel and RoundInfoModel, so they depend on this
        /// being true.
        /// </summary>
        public bool IsActive => InfoModel != null;

        public string Id => "meta_challenge";
        public ModuleType Type => ModuleType.PlugIn;

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            var metaChallengeDto = modulesDto.meta_challenge;

            // If the section is missing, the models from an earlier Collect are kept as they are,
            // not cleared.
            if (metaChallengeDto != null)
            {
                InfoModel = _dataConverter.ToInfoModel(metaChallengeDto);
                RoundInfoModel = _dataConverter.ToRoundInfoModel(metaChallengeDto);
            }

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
