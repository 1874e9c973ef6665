using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.FeaturedDocks.Models;
using static BB.Features.FeaturedDocks.Models.CardInfo;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.App.Facelift.UserInterface.Common;
using BB.App.Facelift.UserInterface.Featured.Models;
using BB.Utils;
using Core;

namespace BB.App.Facelift.UserInterface.Featured.Badges.Views
{
    /// <summary>
    /// Builds the badge view for a featured boat from its badge type. New badges are loaded as
    /// plain content from the resolver's path. Closing badges are loaded, then labelled with the
    /// rounded-up time until the badge's end time, using the singular or plural texts from
    /// FeaturedBoatsConfig. Custom and any other types produce a default-constructed
    /// OperationResult with no view; a cancelled Closing load returns the same kind of value.
    /// </summary>
    public class FeaturedBoatBadgeViewFactory : IFeaturedBoatBadgeViewFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IUserInterfaceAssetsPathResolver _pathResolver;

        public FeaturedBoatBadgeViewFactory(IUserInterfaceAssetsPathResolver pathResolver,
            ICreateResourceCommand createResourceCommand)
        {
            _pathResolver = pathResolver;
            _createResourceCommand = createResourceCommand;
        }

        public Task<IOperationResult<IContentView>> CreateBadgeViewAsync(Badge badge,
            FeaturedBoatsConfig config,
            CancellationToken token)
        {
            switch (badge.Type)
            {
                case BadgeType.New:
                    return CreateNewBadgeViewAsync(token);

                case BadgeType.Closing:
                    return CreateClosingBadgeViewAsync(badge, config, token);

                case BadgeType.Custom:
                default:
                    // Custom falls through with unknown types, so no badge view is produced for
                    // them.
                    return Task.FromResult(new OperationResult<IContentView>()).AsInterfaceAsync();
            }
        }

        private Task<IOperationResult<IContentView>> CreateNewBadgeViewAsync(CancellationToken token)
        {
            string badgePath = _pathResolver.GetFeaturedBoatsNewBadgePath();
            // The resource is loaded as ContentView and the result is converted to the
            // IContentView result type the caller expects.
            return _createResourceCommand.ExecuteAsync<ContentView>(badgePath, DownloadSettings.Default, token)
                .AsInterfaceAsync()
                .AsCovariantAsync<IContentView, ContentView>();
        }

        private async Task<IOperationResult<IContentView>> CreateClosingBadgeViewAsync(Badge badgeModel,
            FeaturedBoatsConfig config,
            CancellationToken token)
        {

            string badgePath = _pathResolver.GetFeaturedBoatsClosingBadgePath();
            IOperationResult<IClosingBadgeView> asyncResult = await _createResourceCommand.ExecuteAsync<IClosingBadgeView>(badgePath, DownloadSettings.Default, token)
                .AsInterfaceAsync();

            // Checks the token too, because the load can finish successfully after cancellation
            // was requested; the loaded result is disposed through DisposeIfCompleted instead of
            // being returned.
            if (asyncResult.IsCancelled || token.IsCancellationRequested)
            {
                asyncResult.DisposeIfCompleted();
                return new OperationResult<IContentView>();
            }

            IClosingBadgeView closingView = asyncResult.Result;
            // AsClosing supplies the end time; the text is set once here and is not refreshed as
            // time passes.
            string timeLeft = CalculateTimeLeft(badgeModel.AsClosing().Time, config);
            closingView.SetEndTimeText(timeLeft);
            return new OperationResult<IContentView>(closingView);
        }

        private static string CalculateTimeLeft(DateTime endTime, FeaturedBoatsConfig config)
        {
            // Past end times clamp to zero, so an expired badge shows 0 in the hours form.
            TimeSpan daysLeft = endTime > Time.Now ? endTime - Time.Now : TimeSpan.Zero;

            // Rounds up to whole hours: 2.3 h left becomes 3 h (hours branch), and 30.5 h becomes
            // 31 h, whose Days is 1, so it reads as 1 day and the extra 7 hours are dropped.
            var hoursLeft = TimeSpan.FromHours(Math.Ceiling(daysLeft.TotalHours));

            if (hoursLeft.Days < 1)
            {
                return GetText(hoursLeft.Hours, config.HourLeftText, config.HoursLeftText);
            }

            return GetText(hoursLeft.Days, config.DayLeftText, config.DaysLeftText);
        }

        private static string GetText(int timeValue, string singularText, string pluralText)
        {
            // Prefixes the number and a space to the result of Humanizer.ToQuantity for the
            // singular and plural texts.
            return timeValue + " " + Humanizer.ToQuantity(timeValue, singularText, pluralText);
        }
    }
}
