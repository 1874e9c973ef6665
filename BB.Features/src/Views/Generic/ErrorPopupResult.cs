/*
 * Error popup outcomes: Close, which is the default 0, or Support.
 */
using Monosyne;

namespace BB.Features.Views.Generic
{
    public enum ErrorPopupResult
    {
        Close,

        Support
    }
}
