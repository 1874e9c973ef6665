/*
 * Holds the minigame speed: normal is 1 and fast is 2, and SpeedIncreased mirrors the current
 * mode. CorrectDuration divides by the speed, so 300 ms becomes 150 ms in fast mode.
 */
namespace BB.Features.DiceMetaChallange.Minigame.Common
{
    public class DiceMetaGameSpeedService : IDiceMetaGameSpeedService
    {
        private const float GameSpeedNormal = 1.0f;
        private const float GameSpeedFast = 2.0f;

        private float _gameSpeed = GameSpeedNormal;

        /// <inheritdoc />
        public bool SpeedIncreased { get; private set; } = false;

        /// <inheritdoc />
        public void EnableFastMode()
        {
            _gameSpeed = GameSpeedFast;
            SpeedIncreased = true;
        }

        /// <inheritdoc />
        public void EnableNormalMode()
        {
            _gameSpeed = GameSpeedNormal;
            SpeedIncreased = false;
        }

        /// <inheritdoc />
        public int CorrectDuration(int duration)
        {
            // The int cast truncates, so 301 / 2 = 150.5 becomes 150.
            return (int)(duration / _gameSpeed);
        }
    }
}
