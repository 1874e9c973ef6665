/*
 * Wraps the booster's flying corns content, whose one animation runs the "show_fly_corns" state on
 * its "corns_boost" node. The boost component adds an instance of this view under its particles
 * container.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal class ThanksgivingMiniGameBoosterFlyingCornsView
        : UiControl,
          IThanksgivingMiniGameBoosterFlyingCornsView
    {
        private readonly IControlComponentHolder _cornsStates;

        public ThanksgivingMiniGameBoosterFlyingCornsView(
            ContainerNode rootNode, 
            IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _cornsStates = rootNode.FindById<IControlComponentHolder>("corns_boost");
        }

        public Task ShowFlyCornsAnimationAsync()
        {
            // The returned task is the one for the state transition, so callers can await the end
            // of the flight.
            return _cornsStates.ToStateAsync("show_fly_corns");
        }
    }
}
