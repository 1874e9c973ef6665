/*
 * Response to craft/close; declares nothing, so only inherited save-up fields such as features
 * arrive.
 */
using BB.Features.SaveUpGame.Common.Dto;

namespace BB.Features.Craft.Common.Communication.Contract
{
    internal class CraftCloseResponseDto : SaveUpResponseDto
    {
    }
}
