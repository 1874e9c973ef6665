/*
 * Shows and hides a transition popup through its state holder, giving a Task for each change of
 * state.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal class ObstacleTrailUnlockTierView : UiControl, IObstacleTrailUnlockTierView
    {
        private readonly IControlComponentHolder _popupStates;

        public ObstacleTrailUnlockTierView(ContainerNode rootNode, IHierarchicContentManager contentManager) :
            base(rootNode, contentManager)
        {
            // Unlike the other views, this uses FindById rather than the verifying lookup.
            _popupStates = rootNode.FindById<IControlComponentHolder>("transition_popup");
        }

        public Task ShowAsync() => _popupStates.ToStateAsync("show");

        public Task HideAsync() => _popupStates.ToStateAsync("hide");
    }
}
