/*
 * Public payload that wraps the shared Blast game data.
 */
using BB.Features.Communication.Authentication.Dto;

namespace BB.Features.Blast.Common.Communication.Dto
{
    public class BlastMetaEventDto
    {
        public BlastGameDataDto game_data;
    }
}
