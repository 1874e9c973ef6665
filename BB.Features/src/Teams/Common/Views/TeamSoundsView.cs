/*
 * Drives background sound through the bg_sound_states node. It tracks whether sound is playing, so
 * repeated Pause or Resume calls do nothing.
 */
using BB.Features.Infra.Coordinators;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Assets;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.Common.Views
{
    internal class TeamSoundsView : UiControl, ITeamSoundsView
    {
        private readonly IControlComponentHolder _soundStates;
        /// <summary>
        /// Starts false, so a Pause before any Resume is ignored and the first Resume always
        /// switches to play.
        /// </summary>
        private bool _isStarted;

        public TeamSoundsView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _soundStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("bg_sound_states");
        }

        public void Pause()
        {
            if (!_isStarted)
            {
                return;
            }
            _soundStates.ToState("stop");
            _isStarted = false;
        }

        public void Resume()
        {
            if (_isStarted)
            {
                return;
            }
            _soundStates.ToState("play");
            _isStarted = true;
        }
    }
}
