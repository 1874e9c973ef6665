/*
 * Plays the Bee reward explosion by switching the "modes" control to "show"; the returned task
 * lets the caller wait for that transition.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Bee.RoundSummary.Views
{
    internal class BeeRewardExplosionStateView : UiControl, IBeeRewardExplosionStateView
    {
        private readonly IControlComponentHolder _explosionStates;

        public BeeRewardExplosionStateView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _explosionStates = _rootNode.FindById<IControlComponentHolder>("modes");
        }

        public Task ShowAsync()
        {
            return _explosionStates.ToStateAsync("show");
        }
    }
}
