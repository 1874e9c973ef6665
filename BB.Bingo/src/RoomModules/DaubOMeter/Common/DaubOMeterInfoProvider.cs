/*
 * Collects the personal_progressive module data into a mod model and keeps per-round progress
 * state. Collect sets Model only when the DTO exists and has a non-empty gfx, and IsActive follows
 * from that. ResetRoundData starts a round: it stores the start snapshot, clears both update
 * flags, and makes RoundData a new model built from the snapshot.
 */
namespace BB.Bingo.RoomModules.DaubOMeter.Common
{
    using BB.Bingo.Room.Modules.Common;
    using BB.Bingo.Room.Modules.Common.Models;

    internal class DaubOMeterInfoProvider : IDaubOMeterInfoProvider, IModuleCollector
    {
        private readonly IDaubOMeterDataConverter _daubOMeterDataConverter;

        public DaubOMeterInfoProvider(IDaubOMeterDataConverter daubOMeterDataConverter)
        {
            _daubOMeterDataConverter = daubOMeterDataConverter;
        }

        public Models.DaubOMeterModModel Model { get; private set; }
        public bool IsActive => Model != null;
        /// <summary>
        /// Reads Model directly, so it is only meaningful while IsActive is true.
        /// </summary>
        public string SkinName => Model.ModName;
        public string Id => "personal_progressive";
        public ModuleType Type => ModuleType.PlugIn;
        public bool TierUpdated { get; set; }
        public bool ProgressUpdated { get; set; }
        /// <summary>
        /// True once ResetRoundData has been given a model.
        /// </summary>
        public bool ProgressActive => StartData != null;
        public Models.DaubOMeterDataModel StartData { get; private set; }
        public Models.DaubOMeterDataModel RoundData { get; set; }

        public CollectResult Collect(Features.Communication.Authentication.Dto.CityModuleDto modulesDto)
        {
            Features.Communication.Authentication.Dto.DaubOMeterDto dto = modulesDto.personal_progressive;
            // A missing DTO or empty gfx leaves any previously collected Model unchanged.
            if (dto != null && !string.IsNullOrEmpty(dto.gfx))
            {
                Model = _daubOMeterDataConverter.ToModel(dto);
            }

            return new CollectResult(Id, Type, IsActive);
        }

        public void ResetRoundData(Models.DaubOMeterDataModel model)
        {
            StartData = model;
            TierUpdated = false;
            ProgressUpdated = false;
            // RoundData is a new model built from the start snapshot, so round updates go to a
            // separate instance from StartData.
            RoundData = new Models.DaubOMeterDataModel(model);
        }
    }
}
