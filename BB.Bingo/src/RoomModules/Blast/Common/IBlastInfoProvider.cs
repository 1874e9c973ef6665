/*
 * Blast module and skin info: the info, round and config models, an activation flag, and calls to
 * set the config and mark the module activated.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Blast.Common.Models;

namespace BB.Bingo.RoomModules.Blast.Common
{
    interface IBlastInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        bool IsModuleActivated { get; }
        BlastInfoModel InfoModel { get; }
        BlastRoundModel RoundModel { get; }
        BlastConfigModel ConfigModel { get; }
        void SetConfigs(BlastConfigModel config);
        void MarkModuleAsActivated();
    }
}
