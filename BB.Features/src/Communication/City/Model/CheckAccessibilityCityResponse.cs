/*
 * Result of the accessibility check: one flag telling whether access is granted.
 */
namespace BB.Features.Communication.City.Model
{
    public class CheckAccessibilityCityResponse
    {
        public bool access;
    }
}
