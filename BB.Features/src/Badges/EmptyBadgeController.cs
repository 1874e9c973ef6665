/*
 * A controller that does nothing. Every lifecycle hook is empty and it reports fast
 * initialization, so it can stand wherever no badge should appear.
 */
namespace BB.Features.Badges
{
    using Controllers;

    public class EmptyBadgeController : ControllerBase
    {
        public override bool HasFastInitialization => true;

        protected override void OnInitialize() { }
        protected override void OnStart() { }
        protected override void OnStop() { }
        protected override void OnDispose() { }
    }
}
