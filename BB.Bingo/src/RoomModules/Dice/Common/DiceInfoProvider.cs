/*
 * Holds the dice module's state for the room and fills it from the modules DTO. Collect replaces
 * the info, round and widget models together when the DTO carries a dice section, and then reports
 * whether the module is active. The config and the activation flag are set separately through
 * SetConfigs and MarkModuleAsActivated, and neither affects IsActive.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.Dice.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Dice.Communication.Models.Common;
using Ioc;

namespace BB.Bingo.RoomModules.Dice.Common
{
    [Injectable(typeof(IDiceInfoProvider))]
    [InjectableUsingConstructor(true)]
    internal class DiceInfoProvider : IDiceInfoProvider, IModuleCollector
    {
        private readonly IDiceDataConverter _diceDataConverter;

        public DiceInfoProvider(IDiceDataConverter diceDataConverter)
        {
            _diceDataConverter = diceDataConverter;
        }

        /// <summary>
        /// Active once InfoModel has been set by a Collect call that carried a dice section.
        /// </summary>
        public bool IsActive => InfoModel != null;
        public bool IsModuleActivated { get; private set; }

        /// <summary>
        /// Dereferences InfoModel, so it is only usable once IsActive is true.
        /// </summary>
        public string SkinName => InfoModel.ThemeName;
        public string Id => "dice";
        public ModuleType Type => ModuleType.PlugIn;

        public DiceInfoModel InfoModel { get; private set; }
        public DiceRoundModel RoundModel { get; private set; }
        public DiceConfigModel ConfigModel { get; private set; }
        public DiceWidgetDataModel WidgetDataModel { get; private set; }

        public void SetConfigs(DiceConfigModel config)
        {
            ConfigModel = config;
        }

        public void MarkModuleAsActivated()
        {
            IsModuleActivated = true;
        }

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            var diceDto = modulesDto.dice;
            // A missing dice section leaves earlier models untouched, so a provider that was once
            // active stays active.
            if (diceDto != null)
            {
                InfoModel = _diceDataConverter.ToInfoModel(diceDto);
                RoundModel = _diceDataConverter.ToRoundModel(diceDto);
                WidgetDataModel = _diceDataConverter.ToWidgetDataModel(diceDto);
            }

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
