/*
 * Plays leaderboard sounds by switching a state holder to named sound states. The holder is
 * supplied through Initialize and cleared by Deinitialize, so the play methods work only between
 * those two calls.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Leaderboard
{
    // ReSharper disable once ClassNeverInstantiated.Global
    internal class ChefLeaderBoardSoundPlayer : IChefLeaderBoardSoundPlayer
    {
        private IControlComponentHolder _soundStates;

        public void Initialize(IControlComponentHolder soundStates)
        {
            _soundStates = soundStates;
        }

        public void Deinitialize()
        {
            _soundStates = null;
        }

        public void PlayScrollButtonClicked()
        {
            Play("quick_scroll");
        }

        public void PlayPositionBlinked()
        {
            Play("player_pos");
        }

        public void PlayPositionChanged()
        {
            Play("rank_change");
        }

        private void Play(string state)
        {
            _soundStates.VerifyElementNotNull("soundStates");

            // Going through "off" before the target state makes each repeat of the same sound a
            // fresh change of state.
            _soundStates.ToState("off");
            _soundStates.ToState(state);
        }
    }
}
