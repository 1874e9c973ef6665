/*
 * Chef tip controller outcome that carries the chef id for opening that chef's garden.
 */
using BB.Controllers;

namespace BB.Features.Chef.External.Tips.Infrastructure.Results
{
    public class ChefTipControllerOpenGardenResult : ChefTipControllerResultBase
    {
        public readonly int ChefId;
        public ChefTipControllerOpenGardenResult(int chefId)
        {
            ChefId = chefId;
        }
    }
}
