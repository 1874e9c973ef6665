/*
 * Holds the explanation-video settings taken from the module data. It reports itself as a plug-in
 * module whose active state depends on whether that data contained an explanation_video entry.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.ExplanationVideo.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.ExplanationVideo.Common
{
    internal class ExplanationVideoInfoProvider : IExplanationVideoInfoProvider, IModuleCollector
    {
        private readonly IExplanationVideoDataConverter _explanationVideoDataConverter;

        private ExplanationVideoInfoModel _infoModel = null!;

        public ExplanationVideoInfoProvider(IExplanationVideoDataConverter explanationVideoDataConverter)
        {
            _explanationVideoDataConverter = explanationVideoDataConverter;
        }

        /// <summary>
        /// Other members read _infoModel without checking it, so this is the guard callers need
        /// before using SkinName or InfoModel.
        /// </summary>
        public bool IsActive => _infoModel != null;

        /// <summary>
        /// Reading this while inactive dereferences a null model and throws.
        /// </summary>
        public string SkinName => _infoModel.SkinName;

        public string Id => "explanation_video";

        public ModuleType Type => ModuleType.PlugIn;

        public ExplanationVideoInfoModel InfoModel => _infoModel;

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            ExplanationVideoDto? dto = modulesDto.explanation_video;

            // A missing entry leaves any model set by an earlier Collect in place, so IsActive
            // stays true in that case.
            if (dto != null)
                _infoModel = _explanationVideoDataConverter.ToInfoModel(dto);

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
