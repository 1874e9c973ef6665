/*
 * Wraps the scene node of the per-card bingo win animation. It switches the "win_animation" states
 * to play the intro or to show the boost look, and gives the world point where the flying item
 * starts. It also turns the scene's "fly_out" event into IntroCompleted, which a caller subscribes
 * to before calling Play so it can await the end of the intro.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.V3;
using Monosyne.Scene.Components;

namespace BB.Bingo.RoomModules.WomenSoccer.RoundFeatureBar.Views
{
    internal class WomenSoccerBingoAnimationView : UiControl, IWomenSoccerBingoAnimationView
    {
        /// <summary>
        /// The empty default delegate lets the event fire without throwing when nothing is
        /// subscribed.
        /// </summary>
        public event Action IntroCompleted = () => { };
        
        public WomenSoccerBingoAnimationView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _flyItemPlaceholder = rootNode.FindByIdAndVerify<AbstractNode>("fly_ph");
            _winAnimationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("win_animation");

            rootNode.AddEventHandler("fly_out", delegate(Event e)
            {
                IntroCompleted();
            });
        }

        private readonly AbstractNode _flyItemPlaceholder;
        private readonly IControlComponentHolder _winAnimationStates;

        /// <summary>
        /// Passes the placeholder's local position through its parent's transform to get world
        /// coordinates, which serve as the start point of the fly animation.
        /// </summary>
        public Vector2D FlyStartWorldPosition => _flyItemPlaceholder.Parent.CalculateLocalToWorld(_flyItemPlaceholder.TransformModel.Position);

        public void Play()
        {
            _winAnimationStates.ToState("play");
        }

        public void SetBoostState(bool isBoostActive)
        {
            _winAnimationStates.ToState(isBoostActive ? "boost" : "no_boost");
        }
    }
}
