/*
 * Data shape for the consent service's JSON reply, read through consentRequired.
 */
namespace BB.Features.Gdpr
{
    public class ConsentResponse
    {
        public bool consentRequired;
    }
}
