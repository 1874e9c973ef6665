/*
 * Plays the daub effect by switching the "idle_vfx" component holder, found once at construction,
 * to its "show" state. ShowAsync returns that state change's task and passes the given token
 * through.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Minions.RoundFeatureBar.Views {
    internal class MinionsDaubEffectView : UiControl, IMinionsDaubEffectView {
        private readonly IControlComponentHolder _effectStates;

        public MinionsDaubEffectView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager) {
            _effectStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("idle_vfx");
        }

        public Task ShowAsync(CancellationToken token) {
            return _effectStates.ToStateAsync("show", token);
        }
    }
}
