/*
 * Collects the round summary module's settings from city module data. Collect stores a
 * fast-forward model, taken from the server options or from the default. It then reports the
 * module's fixed id, type and active flag. CurrentSpeedScale turns the stored model into the time
 * scale the summary should run at.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomBasis.RoundSummary.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomBasis.RoundSummary.Common
{
    internal class RoundSummaryInfoProvider : IRoundSummaryInfoProvider, IModuleCollector
    {
        /// <summary>
        /// Speed used whenever fast-forward is off: 1, the normal speed.
        /// </summary>
        private const float DefaultSpeedScale = 1f;

        private readonly IRoundSummaryDataConverter _dataConverter;

        public RoundSummaryInfoProvider(IRoundSummaryDataConverter dataConverter)
        {
            _dataConverter = dataConverter;
        }

        public CollectResult Collect(CityModuleDto data)
        {
            // Falls back to FastForwardInfoModel.Default when either round_summary_options or its
            // fastForward entry is missing.
            FastForwardModel = data.round_summary_options?.fastForward != null
                ? _dataConverter.ToFastForwardInfoModel(data.round_summary_options.fastForward)
                : FastForwardInfoModel.Default;

            // Always reports the module as active, with id "round_summary_options" and type Basis.
            return new CollectResult(Id, Type, IsActive);
        }

        public bool IsActive => true;
        public string Id => "round_summary_options";
        public ModuleType Type => ModuleType.Basis;

        /// <summary>
        /// Null until Collect has run, so CurrentSpeedScale needs Collect to run first.
        /// </summary>
        public FastForwardInfoModel FastForwardModel { get; private set; }

        /// <summary>
        /// With the default model (off, scale 3.5) this yields 1. If IsTurnedOn is later set to
        /// true, it yields 3.5.
        /// </summary>
        public float CurrentSpeedScale => !FastForwardModel.IsTurnedOn ? DefaultSpeedScale : FastForwardModel.SpeedScale;
    }
}
