/*
 * Plays leaderboard sounds for scroll clicks and for position blinks or changes, using the sound
 * states given to Initialize.
 */
using Monosyne.Scene.Components;

namespace BB.Features.Chef.Popup.Leaderboard
{
    internal interface IChefLeaderBoardSoundPlayer
    {
        void Initialize(IControlComponentHolder soundStates);
        void Deinitialize();
        
        void PlayScrollButtonClicked();
        void PlayPositionBlinked();
        void PlayPositionChanged();
    }
}
