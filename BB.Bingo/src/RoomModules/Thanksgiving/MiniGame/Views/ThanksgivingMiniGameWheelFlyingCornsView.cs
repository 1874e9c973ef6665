/*
 * Wraps a scene node that plays the corns animation flying off the wheel. The constructor finds
 * the "corns_wheel" state holder under the root. ShowFlyCornsAnimationAsync moves it to the
 * "show_fly_corns" state, and the returned task can be awaited until that transition ends.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Timeline;

#pragma warning disable CS0108, CS0114

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal class ThanksgivingMiniGameWheelFlyingCornsView : UiControl, IThanksgivingMiniGameWheelFlyingCornsView
    {
        private readonly IControlComponentHolder _cornsStates;

        #region IThanksgivingMiniGameWheelFlyingCornsView Members
        public Task ShowFlyCornsAnimationAsync() 
            => _cornsStates.ToStateAsync("show_fly_corns");
        #endregion
        
        #region Constructor

        public ThanksgivingMiniGameWheelFlyingCornsView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
            contentManager)
        {
            _cornsStates = rootNode.FindById<IControlComponentHolder>("corns_wheel");
        }
        #endregion
    }
}
