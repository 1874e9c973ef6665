/*
 * Declares a factory whose one method creates a cook-off challenge header view.
 */
using BB.Features.Chef.Popup.Main.Headers.CookOffChallenge;

namespace BB.Features.Chef.Popup.Main.Headers.Common
{
    internal interface IChefHeaderViewFactory
    {
        IChefCookOffChallengeHeaderView CreateCookOffChallengeHeaderView();
    }
}
