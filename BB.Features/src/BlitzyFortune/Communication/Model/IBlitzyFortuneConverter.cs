/*
 * Converts the open-feature response DTO into an OpenBlitzyFortuneModel.
 */
using BB.Features.BlitzyFortune.Communication.Dto;

namespace BB.Features.BlitzyFortune.Communication.Model
{
    internal interface IBlitzyFortuneConverter
    {
        OpenBlitzyFortuneModel ConvertOpenBlitzyFortuneResponse(OpenBlitzyFortuneResponse response);
    }
}
