/*
 * Reports a joker opening event; the call takes no arguments.
 */
namespace BB.Features.Joker
{
    interface IJokerAnalytics
    {
        void ReportJokerOpening();
    }
}
