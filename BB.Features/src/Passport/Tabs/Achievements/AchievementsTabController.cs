/*
 * An achievements passport tab that reports fast initialization and does no work in any of its
 * lifecycle steps.
 */
namespace BB.Features.Passport.Tabs.Achievements
{
    public class AchievementsTabController : PassportTabControllerBase
    {
        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {

        }

        protected override void OnStart()
        {

        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
