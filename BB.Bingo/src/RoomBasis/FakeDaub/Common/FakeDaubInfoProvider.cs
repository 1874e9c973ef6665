/*
 * Holds the current fake-daub settings for the room. Each Collect call reads the fake_daub section
 * of the modules DTO, converts it through the injected converter and replaces InfoModel, falling
 * back to the shared Inactive model when the section is missing.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomBasis.FakeDaub.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomBasis.FakeDaub.Common
{
    internal class FakeDaubInfoProvider : IFakeDaubInfoProvider, IModuleCollector
    {
        public bool IsActive => InfoModel != null;

        public string Id => "fake_daub";

        public ModuleType Type => ModuleType.Basis;
        
        public FakeDaubInfoModel InfoModel { get; private set; }

        private readonly IFakeDaubDataConverter _dataConverter;

        public FakeDaubInfoProvider(IFakeDaubDataConverter dataConverter)
        {
            _dataConverter = dataConverter;
            // Starts as Inactive so InfoModel can be read before the first Collect has run.
            InfoModel = FakeDaubInfoModel.Inactive;
        }

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            FakeDaubDto fakeDaubDto = modulesDto.fake_daub;
            
            InfoModel = fakeDaubDto != null ? 
                _dataConverter.ConvertToInfoModel(fakeDaubDto) : FakeDaubInfoModel.Inactive;
            
            return new CollectResult(Id, Type, IsActive);
        }
    }
}
