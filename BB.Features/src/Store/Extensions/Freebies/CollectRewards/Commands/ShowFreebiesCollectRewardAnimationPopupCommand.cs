/*
 * Shows the freebies collect-reward popup through the general popup command with its own showing
 * behaviour. The caller's showingScenario is handed to that behaviour, and the view context and
 * token go to the popup command as given.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Store.Extensions.Freebies.CollectRewards.Views.Popups;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;

namespace BB.Features.Store.Extensions.Freebies.CollectRewards.Commands
{
    internal class ShowFreebiesCollectRewardAnimationPopupCommand : IShowFreebiesCollectRewardAnimationPopupCommand
    {
        private readonly IShowPopupCommand _showPopupCommand;

        public ShowFreebiesCollectRewardAnimationPopupCommand(IShowPopupCommand showPopupCommand)
        {
            _showPopupCommand = showPopupCommand;
        }
        
        public Task ExecuteAsync(
            IFreebiesCollectRewardAnimationPopup freebiesCollectRewardAnimationPopup,
            Func<Task> showingScenario, IViewContext viewContext, CancellationToken token)
        {
            return _showPopupCommand.ShowPopupAsync(
                freebiesCollectRewardAnimationPopup, viewContext, token,
                GetFreebiesCreditsRewardShowingBehavior(showingScenario));
        }
        
        /// <summary>
        /// A new behaviour object is made on each call. Showing uses the opening animation plus a
        /// fade-in, and hiding uses only the closing animation, with no fade-out.
        /// </summary>
        private static GenericShowingBehavior GetFreebiesCreditsRewardShowingBehavior(Func<Task> showingScenario) 
            => new FreebiesCollectRewardAnimationPopupBehaviour(showingScenario)
        {
            ShowOptions = ShowingBehaviorOptions.OpeningAnimationAndFadeInAnimation,
            HideOptions = ShowingBehaviorOptions.ClosingAnimation,
            FadeInSettings = new FadeAnimationSettings(500, 0.0f, 0.7f)
        };
    }
}
