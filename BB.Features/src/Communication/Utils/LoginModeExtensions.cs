/*
 * Turns a LoginMode into what each login flow needs: a Reason that requests that kind of login, or
 * the event for its button tap.
 */
using BB.Features.Communication.Authentication;
using BB.Features.Session;

namespace BB.Features.Communication.Utils
{
  public static class LoginModeExtensions
  {
    public static Reason CreateLoginReason(this LoginMode loginMode, string message, LoginData loginData)
    {
      switch (loginMode)
      {
        case LoginMode.SocialNetwork:    return Reason.SocialLoginRequested(message, loginData);
        case LoginMode.OneConnect:       return Reason.OneConnectLoginRequested(message, loginData);
        case LoginMode.Apple:            return Reason.AppleLoginRequested(message, loginData);
        default:
          // Guest and None have no login reason, so they throw here.
          throw new System.ArgumentOutOfRangeException(nameof(loginMode), loginMode, null);
      }
    }

    public static global::EventStream.Event ToButtonClickLaunchEvent(this LoginMode loginMode)
    {
      // Taken once before the switch as seconds since app start, narrowed to float.
      float timestamp = (float)Time.SinceAppStart.TotalSeconds;
      switch (loginMode)
      {
        case LoginMode.Apple:           return GeneratedEvents.CONNECT_APPLE_BUTTON(timestamp);
        case LoginMode.OneConnect:      return GeneratedEvents.CONNECT_ONE_BUTTON(timestamp);
        case LoginMode.SocialNetwork:   return GeneratedEvents.CONNECT_FB_BUTTON(timestamp);
        case LoginMode.Guest:           return GeneratedEvents.PLAY_GUEST_BUTTON(timestamp);
        // Modes without a button event, such as None, return default(Event) instead of an event.
        default:                        return default;
      }
    }
  }
}
