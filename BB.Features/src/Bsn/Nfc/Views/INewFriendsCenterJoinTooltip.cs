using BB.Assets;
using BB.Features.Views;
using BB.UI.Controls;

namespace BB.Features.Bsn.Nfc.Views
{
    using SocialNetwork.Friends.Models;

    /// <summary>
    /// Tooltip that explains the join status of a friend's city.
    /// </summary>
    public interface INewFriendsCenterJoinTooltip : ITooltip
    {
        /// <summary>
        /// The status code chooses the message, and the direction sets where the tooltip opens.
        /// </summary>
        void SetTooltipData(CityJoinStatusCode code, string cityName, AnimationDirection direction);
    }
}
