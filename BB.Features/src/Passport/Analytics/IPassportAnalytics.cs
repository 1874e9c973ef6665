/*
 * Passport analytics that reports the opening of the passport.
 */
namespace BB.Features.Passport.Analytics
{
    public interface IPassportAnalytics
    {
        void ReportOpenPassport();
    }
}
