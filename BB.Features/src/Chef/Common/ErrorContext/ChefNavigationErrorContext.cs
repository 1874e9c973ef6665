
/*
 * Records a failed chef page navigation for error reporting. The constructor sets four readonly
 * fields once: the chef id, the source and target page names, and a text form of the navigation
 * service state.
 */
namespace BB.Features.Chef.Common.ErrorContext
{
    internal class ChefNavigationErrorContext : ChefErrorContextBase
    {
        public readonly int chefId;
        public readonly string sourcePage;
        public readonly string targetPage;
        public readonly string navigationServiceState;

        public ChefNavigationErrorContext(int chefId, string sourcePage, string targetPage, string navigationServiceState)
        {
            this.chefId = chefId;
            this.sourcePage = sourcePage;
            this.targetPage = targetPage;
            this.navigationServiceState = navigationServiceState;
        }
    }
}
