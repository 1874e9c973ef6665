/*
 * Module info provider for second chance that adds a single read-only model holding the module's
 * data.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.SecondChance.Common.Models;
using Monosyne;

namespace BB.Bingo.RoomModules.SecondChance.Common
{
    internal interface ISecondChanceInfoProvider : IModuleInfoProvider
    {
        /// <summary>
        /// Модель.
        /// </summary>
        SecondChanceModel Model { get; }
    }
}
