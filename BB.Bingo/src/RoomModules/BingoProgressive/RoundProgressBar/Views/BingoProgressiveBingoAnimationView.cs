/*
 * A card's win animation. Play switches the "win_animation" holder to its "play" state. The
 * content's "fly_out" event raises IntroCompleted, which the controller awaits before flying an
 * item from StartFlyingItemWorldPosition.
 */
namespace BB.Bingo.RoomModules.BingoProgressive.RoundProgressBar.Views
{
    using BB.Assets;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using Monosyne;
    using Monosyne.Assets;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;
    using System;

    public class BingoProgressiveBingoAnimationView : UiControl, IBingoProgressiveBingoAnimationView
    {
        /// <summary>
        /// Starts as an empty delegate, so the "fly_out" handler can invoke it without a null
        /// check.
        /// </summary>
        public event Action IntroCompleted = () => { };

        private readonly AbstractNode _flyItemPlaceholder;
        private readonly IControlComponentHolder _winAnimationComponentHolder;
        private readonly IControlComponentHolder _promoLabelComponentHolder;

        public BingoProgressiveBingoAnimationView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager)
            :base(rootNode, contentManager)
        {
            _flyItemPlaceholder = rootNode.FindById<AbstractNode>("fly_ph");
            _winAnimationComponentHolder = rootNode.FindById<IControlComponentHolder>("win_animation");
            _promoLabelComponentHolder = rootNode.FindById<IControlComponentHolder>("promo_label");
            rootNode.AddEventHandler("fly_out", a => IntroCompleted());
        }

        /// <summary>
        /// Converts the placeholder's local position through its parent's transform into world
        /// coordinates, the start point for the item flight.
        /// </summary>
        public Vector2D StartFlyingItemWorldPosition => _flyItemPlaceholder.Parent.CalculateLocalToWorld(_flyItemPlaceholder.TransformModel.Position);

        public void SetPromoState(bool active)
        {
            var state = active ? "on" : "off";
            _promoLabelComponentHolder.ToState(state);
        }
        /// <summary>
        /// The state change is not awaited. Callers learn the intro ended through IntroCompleted.
        /// </summary>
        public void Play() => _winAnimationComponentHolder.ToStateAsync("play");
    }
}
