/*
 * Maps a PrsDetailsDto into the PrsDetailsModel that IPrsStatusViewFactory takes.
 */
using BB.Features.BlitzyFortune.Modules.PrsStatus.Communication.Dto;

namespace BB.Features.BlitzyFortune.Modules.PrsStatus.Communication.Model
{
    internal interface IPrsDetailsConverter
    {
        PrsDetailsModel Convert(PrsDetailsDto dto);
    }
}
