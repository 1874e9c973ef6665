/*
 * Builds the internal CatchToCollect model from its DTO. The dauber and gfx entries are reduced to
 * bare names: Path.GetFileNameWithoutExtension turns "mods/birds.pack" into "birds". The entity
 * keys and the warning flag are passed into the model as given.
 */
using System.IO;
using BB.Features.Communication.Authentication.Dto;
using BB.Bingo.RoomModules.CatchToCollect.Common.Models;

namespace BB.Bingo.RoomModules.CatchToCollect.Common {
    internal static class CatchToCollectModuleDataConverter {
        public static CatchToCollectModel ToModel(this CatchToCollectDto dto) {
            var dauberName = Path.GetFileNameWithoutExtension(dto.dauber);
            var modName = Path.GetFileNameWithoutExtension(dto.gfx);
            return new CatchToCollectModel(modName, dauberName, dto.entityKeys,
                dto.isWarningViewEnabled);
        }
    }
}
