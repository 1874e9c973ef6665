/*
 * Acts as the module collector for the save_up section of the city modules payload. When that
 * section is present, it converts it into info, round and progress models and keeps them as the
 * shared state that other scratch-card classes read. It also pushes the card type and balance to
 * the data updater. IsActive becomes true once InfoModel has been set.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.ScratchCards.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.ScratchCards.Common;
using BB.Features.ScratchCards.Models;

namespace BB.Bingo.RoomModules.ScratchCards.Common
{
    internal class ScratchCardsInfoProvider : IScratchCardsInfoProvider, IModuleCollector
    {
        private readonly IScratchCardsDataConverter _dataConverter;
        private readonly IScratchCardsDataUpdater _dataUpdater;

        public ScratchCardsInfoProvider(
            IScratchCardsDataConverter dataConverter, 
            IScratchCardsDataUpdater dataUpdater)
        {
            _dataConverter = dataConverter;
            _dataUpdater = dataUpdater;
        }

        public ScratchCardsInfoModel InfoModel { get; private set; }
        public ScratchCardsRoundModel RoundModel { get; private set; }
        public ScratchCardsProgressModel ProgressModel { get; private set; }
        public bool IsActive => InfoModel != null;

        public string Id => "save_up";

        public ModuleType Type => ModuleType.PlugIn;

        /// <summary>
        /// A missing save_up section leaves every model as it was, so a previously collected state
        /// stays active.
        /// </summary>
        public CollectResult Collect(CityModuleDto modulesDto)
        {
            var dto = modulesDto.save_up;

            if (dto != null)
            {
                InfoModel = _dataConverter.ToInfoModel(dto);
                RoundModel = _dataConverter.ToRoundModel(dto);
                ProgressModel = _dataConverter.ToProgressModel(dto);
                // Runs after the converters so the updater receives values from the freshly built
                // InfoModel.
                _dataUpdater.UpdateAvailableCardType(InfoModel.CardType);
                _dataUpdater.UpdateBalance(InfoModel.TotalPoints);
            }

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
