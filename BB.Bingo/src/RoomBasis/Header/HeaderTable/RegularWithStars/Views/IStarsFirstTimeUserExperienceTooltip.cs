/*
 * Tooltip shown into a container node, with a Result task that completes with a bool. The As...
 * methods hide ITooltip's versions with ones that return this interface, so chained calls keep its
 * members.
 */
using BB.Assets;
using BB.UI.Controls;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Bingo.RoomBasis.Header.HeaderTable.RegularWithStars.Views;

public interface IStarsFirstTimeUserExperienceTooltip : ITooltip, IContentView {
    Task<bool> Result { get; }
    Task ShowAsync(ContainerNode node);
    new IStarsFirstTimeUserExperienceTooltip AsWellDone();
    new IStarsFirstTimeUserExperienceTooltip AsAwesome();
    new IStarsFirstTimeUserExperienceTooltip AsButWait();
}
