/*
 * After a gift is sent, checks the response's commands. If any command failed because a recipe
 * ingredient is not tradable, it fires the predefined chef triggering event on the given
 * controller; otherwise it completes at once.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.GiftCenter;

namespace BB.Features.Chef.External.GiftCenter
{
    public class ChefSendGiftResponseHandler : ISendGiftResponseHandler
    {
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;

        public ChefSendGiftResponseHandler(IFeaturedTriggeringSystem featuredTriggeringSystem)
        {
            _featuredTriggeringSystem = featuredTriggeringSystem;
        }

        public Task HandleAsync(BB.Controllers.ControllerBase controller, SendMessageResponse response)
        {
            // A null response or a null command list skips the check and returns a completed task.
            if (response?.commands != null && 
                response.commands.Any(c => c.status == CommandStatus.ERROR_RECIPE_INGREDIENT_NOT_TRADABLE))
            {
                return _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.ChefIngredientNotTradable, controller);
            }

            return Task.CompletedTask;
        }
    }
}
