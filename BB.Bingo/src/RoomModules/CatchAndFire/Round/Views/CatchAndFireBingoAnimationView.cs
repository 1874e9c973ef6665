/*
 * Wraps the win animation scene placed on a card. The constructor finds the fly start placeholder,
 * the animation state holder and the mode state holder by id, and hooks the scene's "fly_out"
 * event so that it raises IntroCompleted. Play and SetMode only switch state holders.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CatchAndFire.Round.Views
{
    internal class CatchAndFireBingoAnimationView : UiControl, ICatchAndFireBingoAnimationView
    {
        private readonly AbstractNode _flyItemPlaceholder;
        private readonly IControlComponentHolder _winAnimationStates;
        private readonly IControlComponentHolder _modeStates;

        /// <summary>
        /// Starts with an empty handler, so raising it when nothing is subscribed does not throw.
        /// </summary>
        public event Action IntroCompleted = () => { };

        public CatchAndFireBingoAnimationView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _flyItemPlaceholder = rootNode.FindByIdAndVerify<AbstractNode>("fly_ph");
            _winAnimationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("win_animation");
            _modeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("fuel");
            rootNode.AddEventHandler("fly_out", _ => IntroCompleted());
        }

        public void Play()
        {
            _winAnimationStates.ToState("play");
        }

        public void SetMode(int mode)
        {
            // The state name is built from the number: mode 2 switches to "mode_2".
            _modeStates.ToState($"mode_{mode}");
        }

        public Vector2D GetFlyStartWorldPosition()
        {
            // A world position, so the fly animation can use it while running under a different
            // parent node.
            return _flyItemPlaceholder.TransformModel.WorldTransform.Position;
        }
    }
}
