/*
 * Tutorial impression response: the save-up base fields plus updated game info.
 */
using BB.Features.SaveUpGame.Common.Dto;

namespace BB.Features.Blast.Common.Communication.Dto
{
    internal class BlastTutorialImpressionResponseDto : SaveUpResponseDto
    {
        public BlastInfoDto game_data;
    }
}
