/*
 * Gives this plug-in module its identity and holds its parsed info model. Collect reads the
 * module's section from the city module data and converts it through the data converter. It then
 * reports the module's id, type and active state. Other parts read SkinName and Config from the
 * provider.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.DaubByColor.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using Core;
using System;

namespace BB.Bingo.RoomModules.DaubByColor.Common
{
    internal class DaubByColorInfoProvider : IDaubByColorInfoProvider, IModuleCollector
    {
        private readonly IDaubByColorDataConverter _daubByColorDataConverter;
        public DaubByColorInfoProvider(IDaubByColorDataConverter daubByColorDataConverter)
        {
            _daubByColorDataConverter = daubByColorDataConverter;
        }

        /// <summary>
        /// The module counts as active only once a Collect call has produced an info model.
        /// </summary>
        public bool IsActive => InfoModel != null;

        public string Id => "daub_by_color";

        public ModuleType Type => ModuleType.PlugIn;


        /// <summary>
        /// This can be read only after InfoModel has been set, since it reads straight through it.
        /// </summary>
        public string SkinName => InfoModel.SkinName;

        public DaubByColorInfoModel InfoModel { get; private set; }
        public DaubByColorConfig Config { get; set; }

        public CollectResult Collect(CityModuleDto data)
        {
            // A null section leaves any earlier InfoModel in place, so once the module is active,
            // a later Collect without data keeps it active.
            if(data.daub_by_color != null)
                InfoModel = _daubByColorDataConverter.ConvertToInfoModel(data.daub_by_color);

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
