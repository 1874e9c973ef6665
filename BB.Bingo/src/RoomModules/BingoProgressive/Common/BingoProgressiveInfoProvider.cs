/*
 * Keeps the latest progressive-bingo models taken from the city modules DTO; the module counts as
 * active once any collect has produced an info model, and each new collect compares its current
 * milestone with the previous one.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.BingoProgressive.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.BingoProgressive.Common
{
    internal class BingoProgressiveInfoProvider : IBingoProgressiveInfoProvider, IModuleCollector
    {
        private readonly IBingoProgressiveDataConverter _bingoProgressiveDataConverter;

        public BingoProgressiveInfoProvider(IBingoProgressiveDataConverter bingoProgressiveDataConverter)
        {
            _bingoProgressiveDataConverter = bingoProgressiveDataConverter;
        }

        public bool IsActive => InfoModel != null;
        public BingoProgressiveInfoModel InfoModel { get; private set; }
        public BingoProgressiveRoundModel RoundModel { get; private set; }
        public bool IsFirstMilestoneReached { get; private set; }

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            var bpmDto = modulesDto.bingo_progressive;
            // Without bingo_progressive data the earlier models are kept, so IsActive stays as it
            // was.
            if (bpmDto != null)
            {
                // Captured before overwriting so the old current milestone can be compared and
                // handed to the new round model.
                var previousInfoModel = InfoModel;
                InfoModel = _bingoProgressiveDataConverter.ToInfoModel(bpmDto);
                RoundModel = _bingoProgressiveDataConverter.ToRoundModel(bpmDto);

                if (previousInfoModel != null)
                {
                    // True only when the current milestone moves off start position 0, e.g. from
                    // one starting at 0 to one starting at 5; on the first collect it keeps its
                    // default false.
                    IsFirstMilestoneReached =
                        previousInfoModel.CurrentMilestone.StartProgressPosition == 0 &&
                        InfoModel.CurrentMilestone.StartProgressPosition > 0;
                    RoundModel.StartRoundMilestone = previousInfoModel.CurrentMilestone;
                }
            }

            return new CollectResult(Id, Type, IsActive);
        }

        public string SkinName => InfoModel.SkinName;
        public string Id => "bingo_progressive";
        public ModuleType Type => ModuleType.PlugIn;
    }
}
