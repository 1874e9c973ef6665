/*
 * Turns social-login requests raised by the featured system into a session close that carries the
 * login data, for as long as the handle returned by Create is held.
 */
using System;
using BB.Features.Communication.Authentication;
using BB.Features.Session;
using Core.Utils;
using System.Linq;

namespace BB.Features.FeaturedSystem
{
    internal class FeaturedSystemSocialLoginHandler : IFeaturedSystemSocialLoginHandler
    {
        private readonly ISessionEventAggregator _sessionEventAggregator;
        private readonly LoginSource[] _linkSources = new[]
        {
            LoginSource.MapLobby
        };

        public FeaturedSystemSocialLoginHandler(ISessionEventAggregator sessionEventAggregator)
        {
            _sessionEventAggregator = sessionEventAggregator;
        }

        /// <summary>
        /// Each call adds its own subscription bound to the given source; disposing the result
        /// removes it.
        /// </summary>
        public IDisposable Create(LoginSource source)
        {
            _sessionEventAggregator.SocialLoginRequested.Subscribe(HandleSocialLoginRequest);

            return new Disposable(() => _sessionEventAggregator.SocialLoginRequested.Unsubscribe(HandleSocialLoginRequest));

            void HandleSocialLoginRequest(LoginData loginData)
            {
                if (loginData.Source != LoginSource.FeaturedSystem)
                {
                    return;
                }

                // The request is re-created as linked to the caller's source. The link is kept
                // only when the re-created data's source is in _linkSources, which holds MapLobby
                // alone.
                loginData = LoginData.CreateLinked(source, loginData);

                if (!_linkSources.Contains(loginData.Source))
                {
                    loginData.ResetLink();
                }

                var reason = Reason.SocialLoginRequested("Featured system handler", loginData);
                _sessionEventAggregator.CloseSession.Raise(reason);
            }           
        }
    }
}
