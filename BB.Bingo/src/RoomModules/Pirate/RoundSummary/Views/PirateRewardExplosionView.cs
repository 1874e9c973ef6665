/*
 * Explosion effect for a reward. ShowAsync finds the "modes" holder on each call and returns the
 * task of its move to "show", with no hide step first.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Pirate.RoundSummary.Views
{
    public class PirateRewardExplosionView : UiControl, IPirateRewardExplosionView
    {
        public PirateRewardExplosionView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }

        public Task ShowAsync() => _rootNode.FindById<IControlComponentHolder>("modes").ToStateAsync("show");
    }
}
