/*
 * Binds a win animation scene to IPlainTrailBingoAnimationView. Play moves the "win_animation"
 * component to its "play" state, and the scene's "fly_out" event raises IntroCompleted, which ends
 * the controller's wait. FlyStartWorldPosition is read from the "fly_ph" node, so moving that node
 * in the scene moves where the fly item starts.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.PlainTrail.RoundFeatureBar.Views
{
    internal class PlainTrailBingoAnimationView : UiControl, IPlainTrailBingoAnimationView
    {
        /// <summary>
        /// The empty default handler lets the "fly_out" handler raise the event even when nothing
        /// is subscribed.
        /// </summary>
        public event Action IntroCompleted = () => { };

        public PlainTrailBingoAnimationView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(
            rootNode, contentManager)
        {
            _flyItemPlaceholder = rootNode.FindByIdAndVerify<AbstractNode>("fly_ph");
            _winAnimationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("win_animation");

            rootNode.AddEventHandler("fly_out", e => IntroCompleted());
        }

        /// <summary>
        /// The placeholder position is in its parent's local space, so it is converted through the
        /// parent to get a world point.
        /// </summary>
        public Vector2D FlyStartWorldPosition =>
            _flyItemPlaceholder.Parent.CalculateLocalToWorld(_flyItemPlaceholder.TransformModel.Position);

        public void Play()
        {
            _winAnimationStates.ToState("play");
        }

        private readonly AbstractNode _flyItemPlaceholder;
        private readonly IControlComponentHolder _winAnimationStates;
    }
}
