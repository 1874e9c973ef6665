/*
 * Returns a result that interrupts the parent popup and shows the system rate-us popup when the
 * caller runs the deferred function.
 */
using BB.Environment;
using BB.Features.FeaturedSystem.Actions.Model;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
    public class RateUsNavigationHandler : IRateUsNavigationHandler
    {
        private readonly  ISystemRateUsService _systemRateUsService;

        public RateUsNavigationHandler(ISystemRateUsService systemRateUsService)
        {
            _systemRateUsService = systemRateUsService;
        }
        
        public LinkActionHandlingResult Navigate()
        {
            return new LinkActionHandlingResult(
                LinkActionParentPopupBehavior.Interrupt, () => _systemRateUsService.ShowPopupAsync());
        }
    }
}
