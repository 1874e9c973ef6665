/*
 * Explosion effect shown where a flying reward lands. ShowAsync switches the "modes" state holder
 * to "show" and completes when that state change does.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using System.Threading.Tasks;


namespace BB.Bingo.RoomModules.Lightning.RoundSummary.Views
{
    internal class LightningRewardExplosionStateView : UiControl, ILightningRewardExplosionStateView
    {
        private readonly IControlComponentHolder _explosionStates;

        public LightningRewardExplosionStateView(
            Monosyne.Scene.V3.ContainerNode rootNode,
            IHierarchicContentManager contentManager
            ) : base(rootNode, contentManager)
        {
            _explosionStates = _rootNode.FindById<IControlComponentHolder>("modes");
        }

        /// <summary>
        /// LightningAnimationsFactory adds this view under the destination before awaiting this
        /// task, and removes it afterwards.
        /// </summary>
        public Task ShowAsync()
        {
            return _explosionStates.ToStateAsync("show");
        }
    }
}
