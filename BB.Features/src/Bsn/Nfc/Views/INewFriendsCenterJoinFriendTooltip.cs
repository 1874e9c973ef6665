using BB.Features.Bsn.Nfc.Models;
using BB.Features.Views;

namespace BB.Features.Bsn.Nfc.Views
{
    using System.Threading.Tasks;
    using BB.Assets;
    using BB.UI.Controls;
    using ContentSystem.Scenes;
    using Monosyne.Scene.V3;

    /// <summary>
    /// Tooltip offering to join a friend on the map.
    /// </summary>
    public interface INewFriendsCenterJoinFriendTooltip : ITooltip
    {
        /// <summary>
        /// Shows the tooltip inside the node and completes when it is dismissed.
        /// </summary>
        Task ShowAndWaitAsync(ContainerNode node);
        void SetupView(SocialNetwork.Friends.Communication.Models.FriendsCenterMapJoinFriendModel model, string cityName);
    }
}
