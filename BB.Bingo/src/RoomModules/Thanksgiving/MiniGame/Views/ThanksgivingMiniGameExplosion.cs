/*
 * Wraps one explosion content whose playback is the "smoke" state of its "explosion" node.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal class ThanksgivingMiniGameExplosion : UiControl, IThanksgivingMiniGameExplosion
    {
        private readonly IControlComponentHolder _statesNode;

        public ThanksgivingMiniGameExplosion(
            ContainerNode rootNode, 
            IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _statesNode = rootNode.FindById<IControlComponentHolder>("explosion");
        }

        /// <summary>
        /// Completes when the "smoke" transition's task completes; the content view uses this to
        /// decide when to detach the explosion.
        /// </summary>
        public Task PlayAsync()
        {
            return _statesNode.ToStateAsync("smoke");
        }
    }
}
