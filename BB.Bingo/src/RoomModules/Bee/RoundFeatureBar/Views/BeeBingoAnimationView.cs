/*
 * Plays the Bee win animation placed on a bingo card. Play moves "win_animation" to its "play"
 * state. When the scene raises "fly_out", the view fires IntroCompleted, which the controller
 * awaits before launching the flying item from the "fly_ph" point.
 */
using System;
using BB.Assets;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt;

namespace BB.Bingo.RoomModules.Bee.RoundFeatureBar.Views
{
    public class BeeBingoAnimationView : UiControl, IBeeBingoAnimationView
    {
        private readonly AbstractNode _flyItemPlaceholder;
        private readonly IControlComponentHolder _winAnimationStates;
        private readonly IControlComponentHolder _boostStates;

        /// <summary>
        /// The empty default handler lets the event be raised with no subscribers.
        /// </summary>
        public event Action IntroCompleted = () => { };

        public BeeBingoAnimationView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _flyItemPlaceholder = rootNode.FindById("fly_ph");
            _winAnimationStates = rootNode.FindById<IControlComponentHolder>("win_animation");
            _boostStates = rootNode.FindById<IControlComponentHolder>("promo");
            rootNode.AddEventHandler("fly_out", e => IntroCompleted());
        }

        /// <summary>
        /// Converts the placeholder's local position through its parent's transform into world
        /// space, so it pairs with the bar's world-space target.
        /// </summary>
        public Vector2D StartFlyingItemWorldPosition => _flyItemPlaceholder.Parent.CalculateLocalToWorld(_flyItemPlaceholder.TransformModel.Position);

        public void Play()
        {
            _winAnimationStates.ToState("play");
        }

        public void SetFastModeState()
        {
            _boostStates.ToState("on");
        }
    }
}
