/*
 * Outcome levels for building a style config; NoErrors is 0, the default.
 */
namespace BB.Features.StyleUi.Common.Dto
{
    public enum StyleConfigConstructionStatus
    {
        NoErrors,
        MinorErrors,
        FatalError
    }
}
