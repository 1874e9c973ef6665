using System.Threading.Tasks;
using BB.Features.Bsn.Nfc.Models;
using BB.Features.Views;

namespace BB.Features.Bsn.Nfc.Views
{
    using Monosyne;
    using UI.Controls;
    using Monosyne.Scene.V3;

    /// <summary>
    /// Tutorial tooltip that points at a friend's city to join.
    /// </summary>
    public interface INewFriendsCenterJoinTutorialTooltip : ITooltip
    {
        void SetTooltipData(string userName, string cityName, AnimationDirection direction);
        /// <summary>
        /// Shows the tooltip at the given position inside the node and completes when it closes.
        /// </summary>
        Task ShowAndWaitAsync(ContainerNode node, Vector2D position);
    }
}
