/*
 * Shows the popup for an earned achievement and, if the player chooses share, posts the
 * achievement to the feed. ExecuteAsync takes the achievement id from the reward list, looks up
 * its static data and asks the factory for a view model. Only a completed factory result leads to
 * the popup; otherwise a warning is logged. ConfigurePopup fills the popup with the achievement
 * text and at most one currency amount. The popup's result decides whether the feed sharing
 * command runs with the same controller.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication.StaticData;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Features.Inventory.Achievements.Models;
using BB.Features.Inventory.Achievements.User;
using BB.Features.Inventory.Achievements.User.Models;
using BB.Features.Inventory.Popups.Achievements.Views;
using BB.Features.Models.Rewards;
using BB.UI.ShowingBehavior;
using System.Linq;
using System.Threading.Tasks;
using XLog;

namespace BB.Features.Inventory.Popups.Achievements
{
    internal class ShowAchievementEarnedPopupCommand : IShowAchievementEarnedPopupCommand
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(ShowAchievementEarnedPopupCommand));

        private readonly IStaticDataRepository _staticDataRepository;
        private readonly IUserAchievementViewModelFactory _userAchievementViewModelFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;

        public ShowAchievementEarnedPopupCommand(IStaticDataRepository staticDataRepository,
                                                 IUserAchievementViewModelFactory userAchievementViewModelFactory,
                                                 IShowPopupCommand showPopupCommand,
                                                 IFeedpostSharingCommand feedpostSharingCommand)
        {
            _staticDataRepository = staticDataRepository;
            _userAchievementViewModelFactory = userAchievementViewModelFactory;
            _showPopupCommand = showPopupCommand;
            _feedpostSharingCommand = feedpostSharingCommand;
        }

        public async Task ExecuteAsync(ControllerBase controller, RewardModel[] rewards, IViewContext viewContext)
        {
            // A null viewContext falls back to the controller's own view context, so callers may
            // pass null.
            viewContext = viewContext ?? controller.ViewContext;
            // First throws if rewards has no Achievement entry, and when there are several only
            // the first is used.
            var achievementId = rewards.First(r => r.Type == RewardType.Achievement).ItemId;
            var achievementDto = _staticDataRepository.Achievement[achievementId];
            var createViewModelResult = _userAchievementViewModelFactory.Create(achievementDto);

            // A factory result that did not complete gives no view model, so the popup is skipped
            // and only a warning is logged.
            if (createViewModelResult.IsCompleted)
            {
                var viewModel = createViewModelResult.Result;
                // Tapping outside is off, so the popup ends through its own buttons, though the
                // controller's stop token can still end it early.
                var showPopupResult =
                    await _showPopupCommand.CreateAndShowPopupAsync<IAchievementEarnedPopup, AchievementEarnedResult>(viewContext,
                        controller.StopToken,
                        popup => ConfigurePopup(popup, viewModel, rewards),
                        ShowingBehaviors.DefaultNoTapOutside);

                // Sharing runs only when the popup completed with Share, and any other outcome
                // ends the command here.
                if (showPopupResult.IsCompleted && showPopupResult.Result == AchievementEarnedResult.Share)
                {
                    var feedpost = Feedpost.Achievement(achievementId);

                    await _feedpostSharingCommand.ExecuteAsync(controller, feedpost);
                }
            }
            else
            {
                Log.Warn($"Can not show achievement [id={achievementId}] earned popup.");
            }
        }

        private void ConfigurePopup(IAchievementEarnedPopup popup, UserAchievementViewModel viewModel, RewardModel[] rewards)
        {
            // Credits win over coins. With rewards Achievement, Coins 50 and Credits 10, only
            // SetCredits(10) is called and the coins are not shown. With neither, the popup shows
            // just the achievement.
            popup.SetAchievement(viewModel.Name, viewModel.Description, viewModel.ResourcePath);
            var credits = rewards.FirstOrDefault(r => r.Type == RewardType.Credits);
            if (credits != null)
            {
                popup.SetCredits(credits.Amount);
            }
            else
            {
                var coins = rewards.FirstOrDefault(r => r.Type == RewardType.Coins);
                if (coins != null)
                {
                    popup.SetCoins(coins.Amount);
                }
            }
        }
    }
}
