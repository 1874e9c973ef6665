/*
 * Turns the server's room-module data into the models this module uses. Collect takes the aim
 * entry of a CityModuleDto, passes it through the injected converter to build the info, mini-game,
 * progress, teaser and disconnection-popup models, and stores them on properties that other code
 * reads. The module counts as active exactly when an info model is present, and the skin name
 * comes from that same model.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.WomenSoccer.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Authentication.Dto.RoomModules.WomenSoccer;

namespace BB.Bingo.RoomModules.WomenSoccer.Common
{
    internal class WomenSoccerInfoProvider : IWomenSoccerInfoProvider, IModuleInfoProvider, ISkinInfoProvider, IModuleCollector
    {
        private readonly IWomenSoccerDataConverter _womenSoccerDataConverter;

        public WomenSoccerInfoProvider(IWomenSoccerDataConverter womenSoccerDataConverter)
        {
            _womenSoccerDataConverter = womenSoccerDataConverter;
        }

        /// <summary>
        /// The result of Collect depends on this value, because Collect reads it only after the
        /// models have been reassigned.
        /// </summary>
        public bool IsActive => InfoModel != null;

        /// <summary>
        /// This throws a NullReferenceException when InfoModel is null, so callers must check
        /// IsActive before reading it.
        /// </summary>
        public string SkinName => InfoModel.SkinName;

        public string Id => "aim";
        public ModuleType Type => ModuleType.PlugIn;

        public bool IsMiniGameActive => MiniGameModel != null;

        public WomenSoccerInfoModel InfoModel { get; private set; }

        /// <summary>
        /// Collect never assigns this property or SummaryModel; they stay as outside code sets
        /// them.
        /// </summary>
        public WomenSoccerConfig Config { get; set; }

        public WomenSoccerMiniGameModel MiniGameModel { get; private set; }

        public WomenSoccerProgressModel ProgressModel { get; private set; }

        public WomenSoccerPreRoundTeaserModel TeaserModel { get; private set; }

        public WomenSoccerDisconnectionPopupsModel DisconnectionPopupsModel { get; private set; }

        public WomenSoccerSummaryModel SummaryModel { get; set; }

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            WomenSoccerDto aimModule = modulesDto.aim;
            // When aim is null, nothing is cleared, so the models and IsActive keep whatever an
            // earlier call stored.
            if (aimModule != null)
            {
                InfoModel = _womenSoccerDataConverter.ToInfoModel(aimModule);
                MiniGameModel = _womenSoccerDataConverter.ToMiniGameModel(aimModule);
                ProgressModel = _womenSoccerDataConverter.ToProgressModel(aimModule);
                TeaserModel = _womenSoccerDataConverter.ToTeaserModel(aimModule);
                DisconnectionPopupsModel = _womenSoccerDataConverter.ToDisconnectionPopupsModel(aimModule);
            }
            // If the converter returns null for the info model, the module is reported as inactive
            // even though aim was present.
            return new CollectResult(Id, Type, IsActive);
        }
    }
}
