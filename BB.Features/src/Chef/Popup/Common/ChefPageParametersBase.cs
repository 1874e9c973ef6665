/*
 * Base type for per-page parameters, plus an empty subclass for pages that need none.
 */
namespace BB.Features.Chef.Popup.Common
{
    internal abstract class ChefPageParametersBase
    {
    }
    internal class NullChefPageParameters : ChefPageParametersBase
    {
    }
}
