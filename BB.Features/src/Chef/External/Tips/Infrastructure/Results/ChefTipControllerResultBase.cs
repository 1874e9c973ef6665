/*
 * Common base for chef tip controller outcomes. Only subclasses can construct it.
 */
namespace BB.Features.Chef.External.Tips.Infrastructure.Results
{
    public abstract class ChefTipControllerResultBase
    {
        protected ChefTipControllerResultBase()
        {
        }
    }
}
