/*
 * Wires the leaderboard page into the Ioc container: controllers for the page, its tabs and the
 * friends login, the views they build, and services for the rules popup, the class-change
 * animation and sound. Views, popups and the table component are marked ExternallyOwned, while the
 * views factory, tabs component, class-change animator and rules command keep the container's
 * default lifetime.
 */
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Leaderboard.Rules;
using BB.Features.Chef.Popup.Leaderboard.Tabs;
using BB.Features.Composition;
using BB.Features.Composition.Infra;
using BB.Features.Utils;
using Ioc;
using Ioc;

namespace BB.Features.Chef.Popup.Leaderboard.Composition
{
    internal class ChefLeaderBoardPageModule : ICompositionModule
    {
        /// <summary>
        /// Views registered ExternallyOwned are disposed by their owners, not by the container.
        /// </summary>
        public void Load(ContainerBuilder builder)
        {
            builder.RegisterController<ChefLeaderboardPageController>();
            builder.Register<IChefLeaderboardPage, ChefLeaderboardPage>()
                .ExternallyOwned();
            builder.Register<IChefLeaderBoardViewsFactory, ChefLeaderBoardViewsFactory>();
            builder.RegisterController<ChefLeaderboardPageTabsController>();
            builder.Register<IChefLeaderBoardTabsComponent, ChefLeaderBoardTabsComponent>();
            builder.RegisterController<ChefLeaderboardGlobalTabController>();
            builder.RegisterController<ChefLeaderboardFriendsTabController>();
            builder.Register<IChefLeaderBoardFriendsTabView, ChefLeaderBoardFriendsTabView>()
                .ExternallyOwned();
            builder.RegisterController<ChefLeaderBoardFriendsTabLoginController>();
            builder.Register<IChefLeaderBoardLoginView, ChefLeaderBoardLoginView>()
                .ExternallyOwned();
            builder.RegisterController<ChefLeaderboardMyChefClassTabController>();
            // The class-change popup is registered only as its concrete type, as are the tier icon
            // and row views below.
            builder.Register<ChefLeaderBoardClassChangePopup>()
                .ExternallyOwned();
            builder.Register<ChefLeaderBoardTierIconView>()
                .ExternallyOwned();
            builder.Register<IChefLeaderBoardChangeClassAnimator, ChefLeaderBoardChangeClassAnimator>();
            builder.Register<IChefClassLeaderBoardTabView, ChefClassLeaderBoardTabView>()
                .ExternallyOwned();
            builder.Register<IChefLeaderBoardTableComponent, ChefLeaderBoardTableComponent>()
                .ExternallyOwned();
            // The row view is resolved as ChefLeaderBoardUserItemView itself. Because it is
            // ExternallyOwned, whoever creates a row must dispose it, and that dispose is what
            // releases the layers its Views property extracts.
            builder.Register<ChefLeaderBoardUserItemView>()
                .ExternallyOwned();
            builder.Register<IChefLeaderBoardThresholdView, ChefLeaderBoardThresholdView>()
                .ExternallyOwned();
            builder.Register<IShowLeaderBoardRulesPopupCommand, ShowLeaderBoardRulesPopupCommand>();
            builder.Register<ILeaderBoardRulesPopup, LeaderBoardRulesPopup>()
                .ExternallyOwned();
            // One sound player is shared per lifetime scope tagged "ChefLeaderBoardPage";
            // resolving it outside such a scope fails.
            builder.Register<IChefLeaderBoardSoundPlayer, ChefLeaderBoardSoundPlayer>()
                .InstancePerMatchingLifetimeScope("ChefLeaderBoardPage");
        }
    }
}
