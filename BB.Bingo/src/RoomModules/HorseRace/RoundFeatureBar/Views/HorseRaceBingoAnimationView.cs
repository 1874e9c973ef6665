/*
 * Wraps a loaded bingo intro scene. Play switches the "win_animation" component to its "play"
 * state, and the scene's "fly_out" event raises IntroCompleted, which the controller awaits before
 * starting the item's flight. StartFlyingItemWorldPosition gives the world point where that flight
 * begins.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.HorseRace.RoundFeatureBar.Views
{
    internal class HorseRaceBingoAnimationView : UiControl, IHorseRaceBingoAnimationView
    {
        private readonly AbstractNode _flyItemPlaceholder;
        private readonly IControlComponentHolder _winAnimationComponentHolder;

        /// <summary>
        /// The empty default delegate lets the event be raised from the scene handler even when
        /// nobody has subscribed.
        /// </summary>
        public event Action IntroCompleted = delegate { };

        public HorseRaceBingoAnimationView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            this._flyItemPlaceholder = rootNode.FindById<AbstractNode>("fly_ph");
            this._winAnimationComponentHolder = rootNode.FindById<IControlComponentHolder>("win_animation");
            rootNode.AddEventHandler("fly_out", (Event e) => this.IntroCompleted());
        }

        public Vector2D StartFlyingItemWorldPosition
        {
            get
            {
                var model = this._flyItemPlaceholder.TransformModel;
                // The placeholder's position is local to its parent, so it is converted through
                // the parent's local-to-world transform.
                return this._flyItemPlaceholder.Parent.CalculateLocalToWorld(model.Position);
            }
        }

        public void Play()
        {
            this._winAnimationComponentHolder.ToState("play");
        }
    }
}
