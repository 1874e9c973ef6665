/*
 * Adds HogWild-specific scene controls to the common scatter view. The constructor looks up the
 * end-round animation, popup background and background sound nodes by id once. The public methods
 * then move those nodes into named states. Only the end-round animation returns a task that can be
 * awaited; the sound and popup state changes are fire-and-forget.
 */
using System.Threading.Tasks;
using BB.Features.Assets.Common;
using BB.MonosyneExt.Utils;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Slots.Features.PickGames.ScatterGame.Common.Views;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.ScatterGame.HogWild.Views
{
    internal class HogWildScatterView : ScatterPickGameView, IHogWildScatterView
    {
        private readonly ControlNode _endRoundAnimation;
        private readonly ControlNode _popupStates;
        private readonly ControlNode _bgSound;

        public HogWildScatterView(
            ContainerNode root,
            IHierarchicContentManager contentManager,
            ICommonSounds commonSounds)
            : base(root, contentManager, commonSounds)
        {
            _endRoundAnimation = root.FindById<ControlNode>("end_animation");
            _popupStates = root.FindById<ControlNode>("popup_bg");
            _bgSound = root.FindById<ControlNode>("bg_sound");
        }

        public Task PlayEndRoundAnimationAsync(string eventName)
        {
            return _endRoundAnimation.ToStateAsync(eventName);
        }

        public void PlayAccelerationSound(int multiplierCounter)
        {
            // The state name is built from the counter, so a counter of 3 selects
            // root_multiplier_3.
            _bgSound.ToState($"root_multiplier_{multiplierCounter}");
        }

        public void SetWinAllPopupState()
        {
            // Moves the popup background to its win_all state.
            _popupStates.ToState("win_all");
        }
    }
}
