/*
 * Turns the blast section of a city module DTO into info and round models through the converter,
 * and reports whether the blast module is active. Being active means only that an info model has
 * been set. Configs and the activated flag are stored separately by their own setters.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.Blast.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.Blast.Common
{
    internal class BlastInfoProvider : IBlastInfoProvider, IModuleCollector
    {
        private readonly IBlastDataConverter _blastDataConverter;

        public BlastInfoProvider(IBlastDataConverter blastDataConverter)
        {
            _blastDataConverter = blastDataConverter;
        }

        /// <summary>
        /// InfoModel is only assigned inside Collect, so this stays false until a DTO with a blast
        /// section has been collected.
        /// </summary>
        public bool IsActive => InfoModel != null;

        public bool IsModuleActivated { get; private set; }

        /// <summary>
        /// Read this only when IsActive is true, because InfoModel is null before then.
        /// </summary>
        public string SkinName => InfoModel.SkinName;

        public string Id => "blast";

        public ModuleType Type => ModuleType.PlugIn;

        public BlastInfoModel InfoModel { get; private set; }

        public BlastRoundModel RoundModel { get; private set; }

        public BlastConfigModel ConfigModel { get; private set; }

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            var blast = modulesDto.blast;

            // When the section is null, nothing is overwritten, so any models from an earlier
            // Collect remain.
            if (blast != null)
            {
                InfoModel = _blastDataConverter.ToInfoModel(blast);
                RoundModel = _blastDataConverter.ToRoundModel(blast);
            }

            return new CollectResult(Id, Type, IsActive);
        }

        public void SetConfigs(BlastConfigModel config)
        {
            ConfigModel = config;
        }

        public void MarkModuleAsActivated()
        {
            IsModuleActivated = true;
        }
    }
}
