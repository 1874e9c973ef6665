/*
 * Immutable pair of flags telling whether a pick is available and whether eligibility mode is on.
 */
namespace BB.Features.Blast.Common.Models
{
    public class BlastUpdateModel
    {
        public readonly bool IsPickAvailable;
        public readonly bool IsEligibilityMode;

        public BlastUpdateModel(bool isPickAvailable, bool isEligibilityMode)
        {
            IsPickAvailable = isPickAvailable;
            IsEligibilityMode = isEligibilityMode;
        }
    }
}
