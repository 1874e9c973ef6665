/*
 * Creates a coupon inbox view. It loads the skin resource at the path given by
 * IInboxCouponPathResolver, then fills it from the CouponModel. The model decides between an
 * expired display and a countdown, and between the in-store state and the activate state.
 * Cancellation before or during loading yields an empty OperationResult and disposes any skin that
 * was loaded.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Communication;
using BB.Features.GiftCenter.Coupons.Models;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core;

namespace BB.Features.GiftCenter.Coupons.Views
{
    public class InboxCouponViewFactory : IInboxCouponViewFactory
    {
        /// <summary>
        /// Placeholder in greeting text that is replaced by the player's name.
        /// </summary>
        private const string NamePlaceholder = "{user_name}";
        
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly GameSession _gameSession;
        private readonly IInboxCouponPathResolver _inboxCouponPathResolver;

        public InboxCouponViewFactory(
            ICreateResourceCommand createResourceCommand,
            GameSession gameSession,
            IInboxCouponPathResolver inboxCouponPathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _gameSession = gameSession;
            _inboxCouponPathResolver = inboxCouponPathResolver;
        }

        public async Task<OperationResult<IInboxCouponItemView>> CreateInboxCouponItemViewAsync(CouponModel model, CancellationToken token)
        {
            var result = await _createResourceCommand.ExecuteAsync<IInboxCouponItemView>(
                _inboxCouponPathResolver.GetCouponSkinPath(model.Asset), DownloadSettings.Default, token);

            // Checks both the caller's token and the result, since the token may be cancelled
            // after loading has completed.
            if (token.IsCancellationRequested || result.IsCancelled)
            {
                result.DisposeIfCompleted();
                return new OperationResult<IInboxCouponItemView>();
            }

            var skin = result.Result;
            skin.SetUuid(model.Uuid);
            skin.SetMessage(model.Message);
            if (!string.IsNullOrEmpty(model.Greetings))
            {
                skin.SetGreetings(InsertUserName(model.Greetings));
            }

            skin.SetPercent(model.Percent);
            skin.SetupPercentStates(model.WithUpTo);

            // Expiry and activation are set independently, so an expired coupon can still show the
            // in-store state.
            if (model.IsExpired)
            {
                skin.SetExpiredState();
            }
            else
            {
                skin.SetExpirationTime(model.ExpiredTime);
            }

            if (model.IsActivated)
            {
                skin.SetInStoreState();
                // A positive SecondsToDeactivation starts a timer; for example, 90 gives 1:30
                // before the button goes back to activate. Zero or less keeps the in-store state
                // with no timer.
                if (model.SecondsToDeactivation > 0)
                {
                    skin.SetInStoreTimer(TimeSpan.FromSeconds(model.SecondsToDeactivation));
                }
            }
            else
            {
                skin.SetActivateState();
            }

            return new OperationResult<IInboxCouponItemView>(skin);
        }

        private string InsertUserName(string originString)
        {
            // Without a user name the placeholder is simply removed: "Hi {user_name}!" becomes "Hi
            // !".
            var userName = _gameSession.UserProfile.HasUserName ? _gameSession.UserProfile.UserName : string.Empty;
            return originString.Replace(NamePlaceholder, userName);
        }
    }
}
