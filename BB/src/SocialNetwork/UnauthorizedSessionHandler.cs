/*
 * Holds two expiry events, one for the social session and one for the game session, and raises
 * them through the Fire methods. The no-op initial handlers mean firing with no subscribers simply
 * does nothing.
 */
using System;

namespace BB.SocialNetwork
{
    public class UnauthorizedSessionHandler
    {
        public event Action SocialSessionExpired = () => { };
        public event Action GameSessionExpired = () => { };

        public void FireSocialSessionExpired() => SocialSessionExpired();
        public void FireGameSessionExpired() => GameSessionExpired();
    }
}
