/*
 * Holds dice module state: the info, round, config and widget data models, plus an activation
 * flag.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Dice.Common.Models;
using BB.Features.Dice.Communication.Models.Common;

namespace BB.Bingo.RoomModules.Dice.Common
{
    interface IDiceInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        bool IsModuleActivated { get; }
        DiceInfoModel InfoModel { get; }
        DiceRoundModel RoundModel { get; }
        DiceConfigModel ConfigModel { get; }
        
        DiceWidgetDataModel WidgetDataModel { get; }

        /// <summary>
        /// IsModuleActivated and ConfigModel have no setters, so these two methods are the only way
        /// this interface can change them.
        /// </summary>
        void MarkModuleAsActivated();
        void SetConfigs(DiceConfigModel configModel);
    }
}
