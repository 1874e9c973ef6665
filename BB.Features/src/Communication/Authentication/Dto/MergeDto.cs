/*
 * Carries only the skin name chosen for the merge feature.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class MergeDto
    {
        public string skinName;
    }
}
