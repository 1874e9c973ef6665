/*
 * Close outcome of a chef tip controller. Its constructor is private, so the shared Default
 * instance is the only one.
 */
using BB.Controllers;

namespace BB.Features.Chef.External.Tips.Infrastructure.Results
{
    public class ChefTipControllerCloseResult : ChefTipControllerResultBase
    {
        private ChefTipControllerCloseResult()
        {
        }

        public static readonly ChefTipControllerCloseResult Default = new ChefTipControllerCloseResult();
    }
}
