/*
 * Race participant contract, used for both the user and the bot in the tier views. It gives world
 * positions of head, tail and horse, and the horse node itself. Progress is first initialised
 * against a maximum value, then set statically or animated. It also covers run-state transitions,
 * mode and puddle effect.
 */
using System.Threading;
using System.Threading.Tasks;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.HorseRace.MiniGame.Views
{
    interface IHorseRaceParticipantComponent
    {
        Vector2D HeadWorldPosition { get; }
        Vector2D TailWorldPosition { get; }
        Vector2D HorsePosition { get; }
        AbstractNode HorseNode { get; }
        void InitProgress(int value, int maxValue);
        /// <summary>
        /// The static setter takes a float, while initialisation and the animated setter take ints.
        /// </summary>
        void SetProgressStatic(float value);
        /// <summary>
        /// The animated setter takes an integer target, a duration in milliseconds and a stop
        /// token.
        /// </summary>
        Task SetProgressAnimatedAsync(int value, int durationMs, CancellationToken stopToken);
        Task SetStateStartRunAsync();
        Task SetStateStopRunAsync();
        Task SetStateFinishRunAsync();
        void SetStateFinished();
        void SetMode(int modeIndex);
        void SetPuddleEffect(int puddle);
    }
}
