/*
 * Maps a PrsDetailsDto field by field to a PrsDetailsModel; a null dto yields null, not an empty
 * model.
 */
using BB.Features.BlitzyFortune.Modules.PrsStatus.Communication.Dto;

namespace BB.Features.BlitzyFortune.Modules.PrsStatus.Communication.Model
{
    internal class PrsDetailsConverter : IPrsDetailsConverter
    {    
        public PrsDetailsModel Convert(PrsDetailsDto dto) => 
            dto == null ? null : new PrsDetailsModel(dto.tierStatus, dto.statusText, dto.indicatorText);
    }
}
