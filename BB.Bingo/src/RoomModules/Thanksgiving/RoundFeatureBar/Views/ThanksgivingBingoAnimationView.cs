/*
 * Wraps the bingo animation scene for one card. Play moves "win_animation" to its "play" state,
 * and a "fly_out" event from the scene raises IntroCompleted. The controller awaits that event
 * before flying an item from StartFlyingItemWorldPosition to the bar.
 */
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Extensions;
using System;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.Thanksgiving.RoundFeatureBar.Views
{
    internal class ThanksgivingBingoAnimationView : UiControl, IThanksgivingBingoAnimationView
    {
        private readonly AbstractNode _flyItemPlaceholder;
        private readonly IControlComponentHolder _winAnimationStates;

        /// <summary>
        /// Starts with an empty handler so that IntroCompleted.Invoke needs no null check when no
        /// one has subscribed.
        /// </summary>
        public event Action IntroCompleted = () => 
        {
        };

        public ThanksgivingBingoAnimationView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _flyItemPlaceholder =
                rootNode.FindById<AbstractNode>("fly_ph");
            _winAnimationStates =
                rootNode.FindById<IControlComponentHolder>("win_animation");
            rootNode.AddEventHandler("fly_out", 
                (Event e) =>
                {
                    IntroCompleted.Invoke();
                });
        }

        /// <summary>
        /// Converts fly_ph's local position through its parent's transform into world coordinates,
        /// the space the fly animation starts from.
        /// </summary>
        public Vector2D StartFlyingItemWorldPosition =>
            _flyItemPlaceholder.Parent.CalculateLocalToWorld(_flyItemPlaceholder.TransformModel.Position);

        public void Play()
        {
            _winAnimationStates.ToState("play");
        }
    }
}
